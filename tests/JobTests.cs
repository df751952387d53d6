using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, through the start's scene, pressing buttons as a user would.
public class JobTests
{
	[Fact]
	public void StartSetsUpAndShowsTheHouseAdOverTheTitle()
	{
		GameScene scene = Run.Start();

		Assert.StartsWith("== title | house ad", scene.Screen());
		Assert.Equal("1.0.0", PlayerPrefs.GetString("version"));
		Assert.Equal("1", PlayerPrefs.GetString("firstplay"));
		Assert.True(PlayerPrefs.HasKey("u") && PlayerPrefs.HasKey("a") && PlayerPrefs.HasKey("p"));
		Assert.True(scene.sound.bgmSource.isPlaying);
		Assert.Equal("bgm", scene.sound.bgmSource.clip.name);
	}
}
