using UnityEngine;

public static partial class Scenes
{
	// Camera size 1600: the screen is 4800 x 3200 world units, 5 units a pixel, so a comic dragged at
	// ComicControls' 5 units a pixel follows the finger exactly, and the skip button's 1000-unit hit box
	// covers 200 x 200 pixels in the lower right corner.
	const float ComicWidth = 14400;

	static void ComicScene()
	{
		Camera camera = Cam(1600);
		ComicControls controls = Part<ComicControls>("ComicControls");
		controls.activeCamera = camera;
		controls.Comics = new GameObject[8];
		controls.LeftCorners = new GameObject[8];
		controls.RightCorner = new GameObject[8];
		controls.ComicSpeed = new float[8];
		for (int i = 0; i < 8; i++)
		{
			// Three screens wide; Start puts its left corner on the screen's left edge.
			GameObject comic = Obj("Comic" + (i + 1), 0, 0);
			controls.Comics[i] = comic;
			controls.LeftCorners[i] = Obj("Comic" + (i + 1) + "LeftCorner", -ComicWidth / 2, 0, comic);
			controls.RightCorner[i] = Obj("Comic" + (i + 1) + "RightCorner", ComicWidth / 2, 0, comic);
			// Two screens of travel in 15 s.
			controls.ComicSpeed[i] = 640;
		}
		controls.ComicNarration = Sounds("ComicNarration", 8, 15);
		controls.skipButton = Obj("SkipButton", 2000, -1300);
		controls.GoForwardSound = Sound("GoForwardSound");
		// The line shown rests at the bottom centre; the next comes in from the right, the old leaves to the left.
		controls.subTitle = Text("SubTitle", 0, -1200);
		controls.subTitleNext = Text("SubTitleNext", 3000, -1200);
		controls.subTitleEnd = Text("SubTitleEnd", -3000, -1200);
		controls.delayBeforeStartMoving = 3;
		controls.delayBeforeGoingToGame = 3;
		controls.startingScrollSpeed = 200;
		Common(MusicType.Comic, 0, 0);
	}

	// Camera size 1600: eight comics in two rows of four and the back button, each 800-unit hit box apart.
	static void GalleryScene()
	{
		Camera camera = Cam(1600);
		GalleryMenu gallery = Part<GalleryMenu>("GalleryMenu");
		gallery.activeCamera = camera;
		gallery.Comics = new GameObject[8];
		gallery.ComicLocks = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject comic = Obj("Comic" + (i + 1), -1800 + 1200 * (i % 4), i < 4 ? 800 : -400);
			gallery.Comics[i] = comic;
			gallery.ComicLocks[i] = Obj("Lock" + (i + 1), comic.transform.position.x, comic.transform.position.z, comic);
		}
		gallery.BackButton = Obj("BackButton", -1900, -1300);
		gallery.DrawerSounds = Sounds("DrawerSound", 3);
		gallery.MainMenuSound = Sound("MainMenuSound");
		// The gallery is a menu reached from the mode screen; it keeps the menu music.
		Common(MusicType.Menu, 0, -1300);
	}

	// Camera size 3200: 10 units a pixel, so the plane dragged at CreditsPage's 10 units a pixel follows the
	// finger; the skip button's 500-unit hit box is 50 x 50 pixels in the lower right corner.
	static void CreditsScreen()
	{
		Camera camera = Cam(3200);
		CreditsPage page = Part<CreditsPage>("CreditsPage");
		page.activeCamera = camera;
		page.scrollPlane = Obj("ScrollPlane", 0, 0);
		page.skipButton = Obj("SkipButton", 4000, -2600);
		Common(MusicType.Credits, 0, 0);
	}

}
