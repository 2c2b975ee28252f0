// The project's own scene, built in code in place of the Unity scene file, with blank placeholder art.
using Drasavo.MrGun.Server;
using UnityEngine;
using static SceneParts;

public static class LoadingScene
{
	public static void Build()
	{
		GameScene.MakeCamera();
		var canvas = GameScene.MakeCanvas();
		MakeImage(canvas, "Background");
		MakeText(canvas, "Title", "LOADING", 0, 300);
		var view = Ui("Loading", canvas).AddComponent<LoadingViewController>();
		view.sider = MakeSlider(view.transform, "LoadingBar", 0, 1, 0, -600);
	}
}
