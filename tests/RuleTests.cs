using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Brilalia;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void ABombOnTheBottomRightCellPlaysThePop()
	{
		GameScene scene = Run.Game();
		scene.Place(8, 5);
		scene.items.BombButton.interactable = true;

		scene.Press("bomb");
		scene.Press("8");

		Assert.Equal("", scene.Cell(8));
		Assert.Contains(scene.sound.efxSources, source => source.clip == scene.board.popSound);
	}

	[Fact]
	public void CaptureTargetScreenShowsTheShotWithoutWritingAFile()
	{
		GameScene scene = Run.Start();

		scene.share.CaptureTargetScreen();
		Engine.RunUntilIdle();

		Assert.IsType<Texture2D>(scene.share.uitextureRawImage.texture);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "capture.png")));
	}
}
