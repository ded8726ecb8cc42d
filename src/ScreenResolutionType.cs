public enum ScreenResolutionType {
	// these device resolutions are used as target resolution in the game (at least, for GUI layout)
	// device resolutions of on-game displays e.g. emails, newspaper etc, are  managed on a per case basis
	FullHD 		= 0,	// 1920 x 1080
	/// <summary>
	/// Comments on each line give the pixel size the layout is tuned for.
	/// </summary>
	HDReady		= 1,	// 1280 x 720
	UltraHD3K	= 2,	// 2560 × 1440
	UltraHD4K	= 3,	// 3840 × 2160
	
	
	// iPhone
	iPhone4		= 4,	// 960x640p	(and iPhone 3GS: 480x320p)
	iPhone5		= 5,	// 1136x640p iPod Touch 5th generation
	iPhone6		= 6,	// 1334x750p iPhone 6, 6S, 7, 8
	iPhone6Plus	= 7,	// 1920x1080p	iPhone 6, 6s, 7, 8 plus
	
	// iPad
	iPad		= 8,	// 1024x768p
	iPadHR		= 9,	// 2048x1536
	iPadPro		= 10, 	// 2732x2048
}
