using Xunit;
using static Play;

public class StartTests
{
	[Fact]
	public void Logo_plays_with_title_music_and_opens_title()
	{
		Begin();
		Assert.Equal("Logo", Scene.Name);
		Run("wait 4");
		Assert.Equal("Title", Scene.Name);
		Assert.True(Saw("sound Music_Title"));
		Assert.False(Saw("alert"));
		Assert.Empty(Errors);
	}
}
