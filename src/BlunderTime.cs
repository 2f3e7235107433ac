/*
 * Runs a MonoGame chess game in which each side sees only the squares it could move to, wrapped in
 * menu, rules, credits, options and pause screens. Initialize fills dictionaries of fonts, sounds,
 * buttons, textures and screen descriptions, and LoadContent then creates the sprite batch, sets
 * up pieces and reads saved volumes. Every frame, Update handles keys, clicks, timers, an optional
 * random AI and moves, and Draw renders whatever currentScreen names. One board snapshot per step
 * is appended to gameStates and pieceStates; after the game ends, turn indexes them for arrow-key
 * browsing. Update sets leftMousePressed and Draw clears it, so a click lasts one frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BlunderTimeCrossPlatform
{
	public class BlunderTime : Game
	{
		public static GraphicsDeviceManager _graphics;
		public static SpriteBatch _spriteBatch;
		/// <summary>
		/// Set true by Update at most once per cooldown and reset to false at the end of Draw, so
		/// one click is seen by exactly one Update/Draw pair.
		/// </summary>
		public static bool leftMousePressed = false;
		/// <summary>
		/// Set by MovePiece and cleared by NewBoard; while it or isStalemate is true, board clicks
		/// and the AI stop and the arrow keys browse the history instead.
		/// </summary>
		public static bool isCheckmate = false;
		public static bool isStalemate = false;
		public static bool againstAI = false;
		/// <summary>
		/// Public request flag: the next Update calls NewBoard and then clears it, so a new game is
		/// always built inside Update.
		/// </summary>
		public static bool needsNewBoard = false;
		/// <summary>
		/// Public request flag: the next Update moves to gamePause (from the game) or menuPause
		/// (from anything else) and records lastScreen.
		/// </summary>
		public static bool goingIntoMenu = false;
		private readonly Random rnd = new Random();
		public static Screens currentScreen = Screens.loading;
		public static Screens lastScreen;
		/// <summary>
		/// Parallel snapshot lists: entry i of gameStates and of pieceStates describe the same
		/// position; NewBoard puts the start position at index 0, and MovePiece and the lightbulb
		/// append.
		/// </summary>
		public static List<int[]> gameStates = new List<int[]>();
		public static List<Piece[]> pieceStates = new List<Piece[]>();
		public static SoundEffectInstance backgroundSound;
		/// <summary>
		/// Music level, clamped to 0..2 when loaded; the background track plays at 0.2 times this
		/// value.
		/// </summary>
		public static float gameVolume = 1;
		/// <summary>
		/// Sound-effect level, clamped to 0..1 when loaded; each effect's volume is multiplied by
		/// it.
		/// </summary>
		public static float sfxVolume = 0.5f;
		private Chessboard chessboard;
		private GameLogicHelper gameLogicHelper;
		/// <summary>
		/// Side of one board square in pixels: a tenth of the shorter viewport side, e.g. 1920x1080
		/// gives 108. It is also the unit for hit tests and text placement.
		/// </summary>
		int boxSize = 1;
		int vw, vh;
		/// <summary>
		/// Candidate squares the AI picks from when selecting; NewBoard fills it with 0..15 and
		/// 48..63.
		/// </summary>
		private List<int> squaresContainingPieces;
		/// <summary>
		/// A field rather than a local because MovePiece reads it as the destination square for
		/// both the AI and the mouse path.
		/// </summary>
		int chosenSquare;
		/// <summary>
		/// Blackout countdown in milliseconds after a two-player move; when it drops to zero the
		/// side to move flips and the end-of-turn screen appears.
		/// </summary>
		double endTime;
		/// <summary>
		/// Counts down only while the button is released, so holding the button yields a single
		/// click.
		/// </summary>
		int leftMouseCooldown;
		private const int KEY_COOLDOWN_LONG = 500;
		private const int KEY_COOLDOWN_SHORT = 150;
		private const int BLACKOUT_TIME = 2000;
		private const int MIN_SCREEN_SIZE = 200;
		private const int LEFT_MOUSE_COOLDOWN = 50;
		private bool isFullscreen = true;
		/// <summary>
		/// Written by TestForCheckmate through ref; after the scan in MovePiece, false means the
		/// side to move has no escape, i.e. checkmate or stalemate.
		/// </summary>
		private bool checkCanBeStopped;
		/// <summary>
		/// While true, Draw shows only the hand-over message and hides the board; Space clears it.
		/// </summary>
		private bool endOfTurn;
		/// <summary>
		/// Makes the power-down sound play only once per light round.
		/// </summary>
		private bool lampSoundOffPlayed;
		/// <summary>
		/// Index into the snapshot lists when browsing a finished game; the AI also uses its parity
		/// to decide when to move.
		/// </summary>
		public static int turn = 1;

		private readonly Dictionary<string, Button> buttonDict = new Dictionary<string, Button>();
		private readonly Dictionary<string, SpriteFont> fontDict = new Dictionary<string, SpriteFont>();
		private readonly Dictionary<string, SoundEffect> soundDict = new Dictionary<string, SoundEffect>();
		private readonly Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
		private readonly Dictionary<string, GameState> screensDict = new Dictionary<string, GameState>();
		/// <summary>
		/// Each entry holds a key and its remaining cooldown in milliseconds. Update reaches them
		/// by fixed index 0..3, so reordering the array changes which key gets which cooldown.
		/// </summary>
		private readonly (Keys, int)[] keyCooldownTupleArray = new (Keys, int)[] //F11, left, right, esc
		{ (Keys.F11, 0), (Keys.Left, 0), (Keys.Right, 0), (Keys.Escape, 0) };
		private GameState currentGameState;

		public BlunderTime()
		{
			// MonoGame needs the graphics device manager to be created in the constructor, before
			// Initialize runs.
			_graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			IsMouseVisible = true;
		}

		/// <summary>
		/// Initialize game, load some components and notes how to draw more components.
		/// </summary>
		protected override void Initialize()
		{
			Window.AllowUserResizing = true;
			Window.IsBorderless = false;
			Window.Title = "Blunder Time";

			// isFullscreen starts true, so the game opens in full screen.
			if (isFullscreen)
			{
				_graphics.ToggleFullScreen();
				_graphics.ApplyChanges();
			}

			// Read before the back buffer is resized below, so the first boxSize comes from this
			// viewport; Update re-reads both values every frame.
			vw = GraphicsDevice.Viewport.Width;
			vh = GraphicsDevice.Viewport.Height;
			// The back buffer is set 10 pixels smaller than the display mode in each direction.
			_graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width - 10;
			_graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height - 10;
			_graphics.ApplyChanges();

			chessboard = new Chessboard(Content, _spriteBatch, GraphicsDevice);
			gameLogicHelper = new GameLogicHelper(chessboard);

			// Worked example: a 1920x1080 viewport gives Math.Min = 1080, so boxSize = 108.
			boxSize = Math.Min(vw, vh) / 10;

			#region Dictionaries


			// Fonts and sounds must be loaded before the buttons, because every button constructor
			// looks them up by key.
			fontDict.Add("big", Content.Load<SpriteFont>("BigButtonFont"));
			fontDict.Add("medium", Content.Load<SpriteFont>("MediumFont"));
			fontDict.Add("small", Content.Load<SpriteFont>("SmallButtonFont"));


			soundDict.Add("buttonIn", Content.Load<SoundEffect>("Button_In"));
			soundDict.Add("buttonOut", Content.Load<SoundEffect>("Button_Out"));
			soundDict.Add("move", Content.Load<SoundEffect>("Wood footstep 4"));
			soundDict.Add("lampOn", Content.Load<SoundEffect>("PowerUp"));
			soundDict.Add("lampOff", Content.Load<SoundEffect>("PowerDown"));


			// Each button carries a target, either a Screens or an OptionButtons value, plus a
			// click sound. One Button instance may appear on several screens; BackButton is used
			// by rules, both credits pages, the options screen and the finished game.
			buttonDict.Add("PlayButton", new Button(1, 0.75f, 6, 1.5f, chessboard, "Play", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.game, soundDict["buttonIn"]));
			buttonDict.Add("OptionsButton", new Button(1, 3, 6, 1.5f, chessboard, "Options", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.options, soundDict["buttonIn"]));
			buttonDict.Add("RulesButton", new Button(1, 5.25f, 6, 1.5f, chessboard, "Rules", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.rules, soundDict["buttonIn"]));
			buttonDict.Add("CreditsButton", new Button(1, 7.5f, 6, 1.5f, chessboard, "Credits", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.credits, soundDict["buttonIn"]));
			buttonDict.Add("BackButton", new Button(1, 7.75f, 4, 1.5f, chessboard, "Back", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.menu, soundDict["buttonOut"]));
			buttonDict.Add("GamePauseBackButton", new Button(1, 7.75f, 4, 1.5f, chessboard, "Back", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.gamePause, soundDict["buttonOut"]));
			buttonDict.Add("NextCreditsButton", new Button(12, 7.75f, 4, 1.5f, chessboard, "Next", new Color(106, 15, 41), Color.White, fontDict["big"], Screens.credits2, soundDict["buttonOut"]));
			buttonDict.Add("OptionMusicSoundPlus", new Button(9, 3, 0.5f, 0.5f, chessboard, "+", new Color(0, 0, 0, 0), Color.White, fontDict["big"], OptionButtons.soundPlus, soundDict["buttonIn"]));
			buttonDict.Add("OptionMusicSoundMinus", new Button(8, 3, 0.5f, 0.5f, chessboard, "-", new Color(0, 0, 0, 0), Color.White, fontDict["big"], OptionButtons.soundMinus, soundDict["buttonOut"]));
			buttonDict.Add("OptionSFXPlus", new Button(9, 4.5f, 0.5f, 0.5f, chessboard, "+", new Color(0, 0, 0, 0), Color.White, fontDict["big"], OptionButtons.sfxPlus, soundDict["buttonIn"]));
			buttonDict.Add("OptionSFXMinus", new Button(8, 4.5f, 0.5f, 0.5f, chessboard, "-", new Color(0, 0, 0, 0), Color.White, fontDict["big"], OptionButtons.sfxMinus, soundDict["buttonOut"]));
			buttonDict.Add("GamePauseResumeButton", new Button(3, 2.5f, 4, 1.5f, chessboard, "Resume", new Color(106, 15, 41), Color.White, fontDict["medium"], Screens.game, soundDict["buttonOut"]));
			buttonDict.Add("GamePauseOptionsButton", new Button(3, 5, 4, 1.5f, chessboard, "Options", new Color(106, 15, 41), Color.White, fontDict["medium"], Screens.options, soundDict["buttonOut"]));
			buttonDict.Add("GamePauseMainMenuButton", new Button(3, 7.5f, 4, 1.5f, chessboard, "Main Menu", new Color(106, 15, 41), Color.White, fontDict["medium"], Screens.menu, soundDict["buttonOut"]));
			buttonDict.Add("QuitButton", new Button(14, 7.75f, 3, 1.25f, chessboard, "Quit", new Color(106, 15, 41), Color.White, fontDict["medium"], Screens.endGame, soundDict["buttonOut"]));
			buttonDict.Add("MenuPauseResumeButton", new Button(3, 2.5f, 4, 1.5f, chessboard, "Resume", new Color(106, 15, 41), Color.White, fontDict["medium"], Screens.menu, soundDict["buttonOut"]));
			// The label is chosen once, from the value of againstAI at this point.
			string menuButtonText = againstAI ? " AI " : "Coop";
			buttonDict.Add("ToggleAiButton", new Button(13, 1, 1.75f, 1, chessboard, menuButtonText, new Color(106, 15, 41), Color.White, fontDict["small"], OptionButtons.toggleAi, soundDict["buttonOut"]));
			buttonDict.Add("OpenMenuButton", new Button(1, 7.75f, 1.5f, 1, chessboard, "Menu", new Color(106, 15, 41), Color.White, fontDict["small"], OptionButtons.openMenu, soundDict["buttonIn"]));

			textureDict.Add("lamp", Content.Load<Texture2D>("Lightbulb"));
			textureDict.Add("bPawn", Content.Load<Texture2D>("BlackPawn"));
			textureDict.Add("bRook", Content.Load<Texture2D>("BlackRook"));
			textureDict.Add("bBishop", Content.Load<Texture2D>("BlackBishop"));
			textureDict.Add("bKnight", Content.Load<Texture2D>("BlackKnight"));
			textureDict.Add("bQueen", Content.Load<Texture2D>("BlackQueen"));
			textureDict.Add("bKing", Content.Load<Texture2D>("BlackKing"));
			textureDict.Add("wPawn", Content.Load<Texture2D>("WhitePawn"));
			textureDict.Add("wRook", Content.Load<Texture2D>("WhiteRook"));
			textureDict.Add("wBishop", Content.Load<Texture2D>("WhiteBishop"));
			textureDict.Add("wKnight", Content.Load<Texture2D>("WhiteKnight"));
			textureDict.Add("wQueen", Content.Load<Texture2D>("WhiteQueen"));
			textureDict.Add("wKing", Content.Load<Texture2D>("WhiteKing"));
			// The looping music starts here at the default level; LoadContent may then change its
			// volume from the saved file.
			backgroundSound = Content.Load<SoundEffect>("BackgroundMusic").CreateInstance();
			backgroundSound.IsLooped = true;
			backgroundSound.Volume = 0.2f * gameVolume;
			backgroundSound.Play();

			#endregion Dictionaries

			#region ScreenStates

			// Screen descriptions give positions as expression strings over vw, vh, boxSize and
			// scale instead of fixed numbers, so layouts can follow window size.
			Texture2D icon = Content.Load<Texture2D>("Icon");
			List<Button> buttonList = new List<Button>();
			List<(Texture2D, string, string, Color, float)> textureList = new List<(Texture2D, string, string, Color, float)>();
			List<(SpriteFont, string, string, string)> stringList = new List<(SpriteFont, string, string, string)>();

			buttonList.Add(buttonDict["PlayButton"]);
			buttonList.Add(buttonDict["OptionsButton"]);
			buttonList.Add(buttonDict["RulesButton"]);
			buttonList.Add(buttonDict["CreditsButton"]);
			buttonList.Add(buttonDict["ToggleAiButton"]);
			buttonList.Add(buttonDict["QuitButton"]);

			textureList.Add((icon, "vw / 2 + 100 * scale", "vh / 2 - 300 * scale", Color.White, 0.6f));

			stringList.Add((fontDict["small"], "Toggle Gamemode:", "8 * boxSize", "1.25 * boxSize"));

			// GameState takes eight list slots in a fixed order; each screen passes null for the
			// slots it doesn't use.
			GameState menu = new GameState(buttonList, stringList, null, textureList, null, null, null, null);

			// Keys must equal Screens member names, because Draw looks screens up with
			// currentScreen.ToString().
			screensDict.Add("menu", menu);

			// Fresh lists are made for each screen, so no list object is shared between two
			// GameState instances.
			buttonList = new List<Button>();
			List<(Texture2D, string, string, string, string, Color)> rectangleList = new List<(Texture2D, string, string, string, string, Color)>();
			List<(SpriteFont, string, string, string, string)> centeredStringList = new List<(SpriteFont, string, string, string, string)>();
			stringList = new List<(SpriteFont, string, string, string)>();

			buttonList.Add(buttonDict["BackButton"]);
			// A full-window rectangle, tinted with a dark translucent colour, drawn behind the
			// screen's text.
			rectangleList.Add((icon, "0", "vw", "0", "vh", new Color(20, 20, 20, 20)));
			centeredStringList.Add((fontDict["big"], "Rules", "0", "vw", "0.5"));
			stringList.Add((fontDict["small"], "The rules are the basic chess rules.\nThe twist is, you can only see the squares you could move to.\n\nWhen you are lost, press the lightbulb.\nThis will grant you vision but you lose a turn.\n\nAt the end of the game you can analyse.\nTo do so, use the left/right arrow keys to navigate.\n\nToggle Fullscreen with F11", "1 * boxSize", "2 * boxSize"));

			GameState rules = new GameState(buttonList, stringList, centeredStringList, null, rectangleList, null, null, null);

			screensDict.Add("rules", rules);

			buttonList = new List<Button>();
			rectangleList = new List<(Texture2D, string, string, string, string, Color)>();
			centeredStringList = new List<(SpriteFont, string, string, string, string)>();

			rectangleList.Add((icon, "0", "vw", "0", "vh", new Color(20, 20, 20, 20)));
			centeredStringList.Add((fontDict["big"], "Credits", "0", "vw", "0.5 * boxSize"));
			centeredStringList.Add((fontDict["small"], "This is a Game by Alex Sample\n\nMMTB-2020 ST00000\n\nMMP1 Project at Example University", "0", "vw", "vh / 3"));
			buttonList.Add(buttonDict["BackButton"]);
			buttonList.Add(buttonDict["NextCreditsButton"]);

			GameState credits = new GameState(buttonList, null, centeredStringList, null, rectangleList, null, null, null);

			screensDict.Add("credits", credits);

			buttonList = new List<Button>();
			centeredStringList = new List<(SpriteFont, string, string, string, string)>();
			stringList = new List<(SpriteFont, string, string, string)>();
			rectangleList = new List<(Texture2D, string, string, string, string, Color)>();

			centeredStringList.Add((fontDict["big"], "Credits", "0", "vw", "0.5 * boxSize"));
			stringList.Add((fontDict["small"], "Sound Effects: Ultimate Sound FX Bundle\n\nSound effects obtained from https://www.zapsplat.com\n\nBackground Music: Very Sad Cello Music by Sam Example\n\nChesspieces: Wikimedia Commons\n\nFont: Unispace", "boxSize", "2.5 * boxSize"));
			buttonList.Add(buttonDict["BackButton"]);
			rectangleList.Add((icon, "0", "vw", "0", "vh", new Color(20, 20, 20, 20)));

			GameState credits2 = new GameState(buttonList, stringList, centeredStringList, null, rectangleList, null, null, null);

			screensDict.Add("credits2", credits2);

			centeredStringList = new List<(SpriteFont, string, string, string, string)>();
			List<(Button, string, string, float)> buttonTupleList = new List<(Button, string, string, float)>();

			centeredStringList.Add((fontDict["big"], "Pause", "0", "vw", "0.5 * boxSize"));

			buttonTupleList.Add((buttonDict["GamePauseResumeButton"], "0", "vw", 1f));
			buttonTupleList.Add((buttonDict["GamePauseOptionsButton"], "0", "vw", 1f));
			buttonTupleList.Add((buttonDict["GamePauseMainMenuButton"], "0", "vw", 0.8f));

			GameState gamePause = new GameState(null, null, centeredStringList, null, null, buttonTupleList, null, null);

			screensDict.Add("gamePause", gamePause);

			List<(Texture2D, string, string, string, string, Color)> texturesList = new List<(Texture2D, string, string, string, string, Color)>();
			centeredStringList = new List<(SpriteFont, string, string, string, string)>();
			buttonTupleList = new List<(Button, string, string, float)>();
			List<(SpriteFont, string, string, string, string, string)> sliderList = new List<(SpriteFont, string, string, string, string, string)>();

			texturesList.Add((icon, "0", "vw", "0", "vh", new Color(20, 20, 20, 20)));
			centeredStringList.Add((fontDict["big"], "Options", "0", "vw", "0.5 * boxSize"));
			// Plus buttons sit in the span from 5/6 of the width to the right edge, and minus
			// buttons start at 2/5 of the width.
			buttonTupleList.Add((buttonDict["OptionMusicSoundPlus"], "5 * vw / 6", "vw", 1f));
			buttonTupleList.Add((buttonDict["OptionSFXPlus"], "5 * vw / 6", "vw", 1f));
			buttonTupleList.Add((buttonDict["OptionMusicSoundMinus"], "2 * vw / 5", "vw", 1f));
			buttonTupleList.Add((buttonDict["OptionSFXMinus"], "2 * vw / 5", "vw", 1f));
			// Each volume row pairs a value entry with a label entry over the same vertical band.
			// Scaling by 5 and by 10 maps both clamped ranges onto 0..10, e.g. gameVolume 2 or
			// sfxVolume 1 both show as 10.
			sliderList.Add((fontDict["medium"], "gameVolume * 5", "3.7 * vw / 6", "vw", "3 * boxSize", "3.5 * boxSize"));
			sliderList.Add((fontDict["medium"], "Game Sound", "2 * vw / 7", "vw / 4", "3 * boxSize", "3.5 * boxSize"));
			sliderList.Add((fontDict["medium"], "sfxVolume * 10", "3.7 * vw / 6", "vw", "4.5 * boxSize", "5 * boxSize"));
			sliderList.Add((fontDict["medium"], "Soundeffects", "2 * vw / 7", "vw / 4", "4.5 * boxSize", "5 * boxSize"));

			GameState options = new GameState(null, null, centeredStringList, null, texturesList, buttonTupleList, null, sliderList);

			screensDict.Add("options", options);

			#endregion ScreenStates

			// In MonoGame, base.Initialize calls LoadContent, so the dictionaries and chessboard
			// must be ready before this call.
			base.Initialize();
		}

		/// <summary>
		/// Load Basic Elements for drawing like textures or texts and start the timer.
		/// </summary>
		protected override void LoadContent()
		{
			_spriteBatch = new SpriteBatch(GraphicsDevice);

			// Sets up the pieces of the board made in Initialize; NewBoard later replaces this
			// board with a fresh one.
			chessboard.SetupPieces();

			// Expects SoundOptions.txt in the working directory. If the file is missing or
			// unreadable, the empty catch leaves the default volumes in place.
			try
			{
				using (StreamReader sr = new StreamReader("SoundOptions.txt"))
				{
					// Only exactly two pieces are accepted; any other count, including a third
					// empty piece from a trailing newline, leaves the defaults.
					string[] lines = sr.ReadToEnd().Split('\n');
					if (lines.Length == 2)
					{
						if (lines[0].Contains("SFX: "))
						{
							// Removes the first five characters, i.e. the "SFX: " prefix. If
							// parsing fails, temp is 0 and effects are muted. Example: "SFX: 0.7"
							// gives 0.7, while "SFX: 3" is clamped to 1.
							float.TryParse(lines[0].Remove(0, 5), out float temp);
							if (temp < 0)
							{
								temp = 0;
							}
							if (temp > 1)
							{
								temp = 1;
							}
							sfxVolume = temp;
						}
						if (lines[1].Contains("Music: "))
						{
							// Removes "Music: " and clamps to 0..2. Example: "Music: 1.5" gives
							// gameVolume 1.5, so the background volume is 0.3.
							float.TryParse(lines[1].Remove(0, 7), out float temp);
							if (temp < 0)
							{
								temp = 0;
							}
							if (temp > 2)
							{
								temp = 2;
							}
							gameVolume = temp;
							backgroundSound.Volume = 0.2f * gameVolume;
						}
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Update the game state.
		/// </summary>
		/// <param name="gameTime">Useful for deterministic execution</param>
		protected override void Update(GameTime gameTime)
		{
			// Re-read every frame so window resizes take effect in layout and hit tests.
			vw = GraphicsDevice.Viewport.Width;
			vh = GraphicsDevice.Viewport.Height;
			// Every cooldown drops by the frame's elapsed milliseconds, with no floor, so idle
			// values go negative; a key is ready when its value is at most 0. Example: at about 16
			// ms per frame, a 150 ms cooldown clears after roughly 10 frames.
			for (int i = 0; i < keyCooldownTupleArray.Length; i++)
			{
				keyCooldownTupleArray[i] = (keyCooldownTupleArray[i].Item1, keyCooldownTupleArray[i].Item2 - (int)gameTime.ElapsedGameTime.TotalMilliseconds);
			}

			// Square positions are recomputed before the click hit tests, so they match the
			// current window size.
			chessboard.positions = chessboard.CalculateSquarePositions();
			KeyboardState keyboardState = Keyboard.GetState();
			MouseState mousePosition = Mouse.GetState();
			if (goingIntoMenu)
			{
				goingIntoMenu = false;
				// Sets the Escape entry's cooldown to the short value when entering a pause
				// screen.
				keyCooldownTupleArray[3].Item2 = KEY_COOLDOWN_SHORT;
				if (currentScreen == Screens.game)
				{
					lastScreen = Screens.game;
					currentScreen = Screens.gamePause;
				}
				else
				{
					lastScreen = currentScreen;
					currentScreen = Screens.menuPause;
				}
			}
			// The 500 ms cooldown stops a held F11 from toggling every frame. When leaving
			// windowed mode, the back buffer is first set to the full display size.
			if (keyboardState.IsKeyDown(keyCooldownTupleArray[0].Item1) && keyCooldownTupleArray[0].Item2 <= 0)
			{
				keyCooldownTupleArray[0].Item2 = KEY_COOLDOWN_LONG;
				if (!isFullscreen)
				{
					_graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
					_graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
					_graphics.ApplyChanges();
				}
				isFullscreen = !isFullscreen;
				_graphics.ToggleFullScreen();
				_graphics.ApplyChanges();
			}

			// A click counts only after the button has been released for at least 50 ms, because
			// the cooldown below only falls while the button is up.
			if (mousePosition.LeftButton == ButtonState.Pressed && leftMouseCooldown <= 0)
			{
				leftMousePressed = true;
				leftMouseCooldown = LEFT_MOUSE_COOLDOWN;
			}

			leftMouseCooldown -= mousePosition.LeftButton == ButtonState.Released ? (int)gameTime.ElapsedGameTime.TotalMilliseconds : 0;

			// The arrow keys act only after the game ends and keep turn between 1 and
			// gameStates.Count - 1. Example: with 5 snapshots, turn stays within 1..4.
			if (keyboardState.IsKeyDown(keyCooldownTupleArray[1].Item1) && keyCooldownTupleArray[1].Item2 <= 0)
			{
				if (isStalemate || isCheckmate)
				{
					keyCooldownTupleArray[1].Item2 = KEY_COOLDOWN_SHORT;
					if (turn > 1)
					{
						turn--;
					}
				}
			}
			if (keyboardState.IsKeyDown(keyCooldownTupleArray[2].Item1) && keyCooldownTupleArray[2].Item2 <= 0)
			{
				if (isStalemate || isCheckmate)
				{
					keyCooldownTupleArray[2].Item2 = KEY_COOLDOWN_SHORT;
					if (turn < gameStates.Count - 1)
					{
						turn++;
					}
				}
			}
			// After the game ends, the board arrays are pointed at the snapshot for turn every
			// frame; this is skipped while a promotion choice is pending.
			if ((isCheckmate || isStalemate) && !gameLogicHelper.drawPawnPromotion)
			{
				chessboard.pieceIDs = gameStates[turn];
				chessboard.piecesOnBoard = pieceStates[turn];
			}
			// The light round counts lightTime down only on the game screen. The power-down sound
			// plays at 500 ms left, and at -500 ms the round ends: the side flips, the hand-over
			// screen shows, and turn advances for the lost move.
			if (GameLogicHelper.isLightRound && currentScreen == Screens.game)
			{
				GameLogicHelper.lightTime -= gameTime.ElapsedGameTime.TotalMilliseconds;
				if (GameLogicHelper.lightTime <= 500 && !lampSoundOffPlayed)
				{
					SoundEffectInstance lampOff = soundDict["lampOff"].CreateInstance();
					lampOff.Volume *= sfxVolume;
					lampOff.Play();
					lampSoundOffPlayed = true;
				}

				if (GameLogicHelper.lightTime <= -500)
				{
					GameLogicHelper.isLightRound = false;
					chessboard.whiteToMove = !chessboard.whiteToMove;
					endOfTurn = true;
					turn++;
				}
			}
			// The blackout countdown pauses during a promotion choice and outside the game screen.
			if (endTime > 0 && !gameLogicHelper.drawPawnPromotion && currentScreen == Screens.game)
			{
				endTime -= gameTime.ElapsedGameTime.TotalMilliseconds;
				if (endTime <= 0)
				{
					endOfTurn = true;
					chessboard.whiteToMove = !chessboard.whiteToMove;
				}
			}
			if (endOfTurn && keyboardState.IsKeyDown(Keys.Space))
			{
				endOfTurn = false;
			}
			// The new game is built here, inside Update, not where the request was made.
			if (needsNewBoard)
			{
				NewBoard();
				needsNewBoard = false;
			}
			// The AI acts only on even turn values; since NewBoard sets turn to 1 and each
			// completed move adds one, the AI moves second.
			if (againstAI && currentScreen == Screens.game && turn % 2 == 0 && !isCheckmate && !isStalemate && !gameLogicHelper.drawPawnPromotion)
			{
				if (gameLogicHelper.selectTurn)
				{
					// Pick random squares until they match the conditions for selecting
					chosenSquare = squaresContainingPieces[rnd.Next(squaresContainingPieces.Count)];
				}
				else
				{
					// If it is time to select where to move to, always select legal squares
					if (gameLogicHelper.currentPiece.legalSquares.Count != 0)
					{
						// Select a legal square and move there
						chosenSquare = gameLogicHelper.currentPiece.legalSquares[rnd.Next(0, gameLogicHelper.currentPiece.legalSquares.Count)];
					}
				}
				// A random square counts only if it holds a piece of the side to move. Removing
				// the origin here, and adding the destination on a move, keeps the candidate list
				// following moved pieces; misses stay in the list and are retried on later frames.
				if (gameLogicHelper.selectTurn && chessboard.pieceIDs[chosenSquare] != 0)
				{
					if ((chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] > 10) || (!chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] < 10))
					{

						gameLogicHelper.SelectPiece(chosenSquare);
						gameLogicHelper.TestForCheckmate(ref checkCanBeStopped);
						gameLogicHelper.someoneInCheck = gameLogicHelper.TestForCheck();
						squaresContainingPieces.Remove(chosenSquare);

					}
				}
				else
				{
					// Unselect a wrongly selected square
					if (gameLogicHelper.selectedSquare == chosenSquare)
					{
						gameLogicHelper.currentPiece.ClearLegalSquares();
						gameLogicHelper.selectedSquare = -1;
						gameLogicHelper.selectTurn = true;
						squaresContainingPieces.Add(chosenSquare);
					}
					// Move to a chosen square
					else if (!gameLogicHelper.selectTurn)
					{
						// MovePiece reads chosenSquare as the destination, so it must hold the
						// legal square picked above.
						if (gameLogicHelper.currentPiece.legalSquares.Contains(chosenSquare))
						{
							squaresContainingPieces.Add(chosenSquare);
							MovePiece();
						}
					}
				}
			}
			// Board clicks are ignored during a promotion choice, a light round, a finished game,
			// the blackout, the hand-over screen, or on any screen other than the game.
			if (leftMousePressed && !gameLogicHelper.drawPawnPromotion && !GameLogicHelper.isLightRound && !isCheckmate && !isStalemate && currentScreen == Screens.game && !endOfTurn && endTime <= 0)
			{
				// The lightbulb hit box is 2 boxSize wide and 3 boxSize tall, measured from
				// lightbulbPosition.
				if (mousePosition.X >= chessboard.lightbulbPosition.X && mousePosition.X <= chessboard.lightbulbPosition.X + 2 * boxSize && mousePosition.Y >= chessboard.lightbulbPosition.Y && mousePosition.Y <= chessboard.lightbulbPosition.Y + 3 * boxSize && !isCheckmate && !isStalemate)
				{
					SoundEffectInstance lampOn = soundDict["lampOn"].CreateInstance();
					lampSoundOffPlayed = false;
					lampOn.Volume *= sfxVolume;
					lampOn.Play();
					gameLogicHelper.LightRound();
					// A snapshot is appended for the lost turn, to match the turn increment when
					// the light round ends.
					gameStates.Add(GameLogicHelper.CloneArray(chessboard.pieceIDs));
					pieceStates.Add(GameLogicHelper.CloneArray(chessboard.piecesOnBoard));
				}

				// The loop variable is the chosenSquare field, so after a hit it holds the clicked
				// square for MovePiece; every hit branch breaks at once.
				for (chosenSquare = 0; chosenSquare < chessboard.positions.GetLength(0); chosenSquare++)
				{
					if (mousePosition.X >= chessboard.positions[chosenSquare, 0] && mousePosition.X <= chessboard.positions[chosenSquare, 0] + boxSize && mousePosition.Y >= chessboard.positions[chosenSquare, 1] && mousePosition.Y <= chessboard.positions[chosenSquare, 1] + boxSize)
					{
						if (gameLogicHelper.selectTurn && chessboard.pieceIDs[chosenSquare] != 0)
						{
							// The side to move owns IDs above 10 when whiteToMove is true and IDs
							// below 10 otherwise; the same test is used by the AI path.
							if ((chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] > 10) || (!chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] < 10))
							{

								gameLogicHelper.SelectPiece(chosenSquare);
								gameLogicHelper.TestForCheckmate(ref checkCanBeStopped);
								gameLogicHelper.someoneInCheck = gameLogicHelper.TestForCheck();
								break;

							}
							break;
						}
						else
						{
							// MovePiece has already flipped whiteToMove; the flip below turns it
							// back to the mover. Example: white moves, MovePiece sets black, this
							// line restores white, and after 2000 ms the blackout flips to black
							// and shows "continue playing as black".
							if (!gameLogicHelper.selectTurn && gameLogicHelper.currentPiece.legalSquares.Contains(chosenSquare))
							{
								MovePiece();

								if (!againstAI)
								{
									chessboard.whiteToMove = !chessboard.whiteToMove;
									// A finished game skips the blackout, so the end text appears
									// at once.
									if (isCheckmate || isStalemate)
									{
										break;
									}
									endTime = BLACKOUT_TIME; // If Player is AI, then AI already changed the box

								}
								break;
							}
							else
							{
								// In the selection phase, clicking an empty or enemy square does
								// nothing.
								if (gameLogicHelper.selectTurn)
								{
									break;
								}
								// In the move phase, a click on a non-legal square clears the
								// highlighted squares. Clicking the selected square deselects it,
								// clicking another own piece switches the selection directly, and
								// any other square keeps the current selection.
								gameLogicHelper.currentPiece.ClearLegalSquares();
								if (gameLogicHelper.selectedSquare == chosenSquare)
								{
									gameLogicHelper.selectedSquare = -1;
									gameLogicHelper.selectTurn = true;
									break;
								}
								else
								{
									if (chessboard.pieceIDs[chosenSquare] != 0 && ((chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] > 10) || (!chessboard.whiteToMove && chessboard.pieceIDs[chosenSquare] < 10)))
									{
										gameLogicHelper.SelectPiece(chosenSquare);
										gameLogicHelper.TestForCheckmate(ref checkCanBeStopped);
										gameLogicHelper.someoneInCheck = gameLogicHelper.TestForCheck();
										break;
									}
									break;
								}
							}
						}
					}
				}
			}
			base.Update(gameTime);
		}

		/// <summary>
		/// Draw the game components, you can draw from bottom to top here.
		/// </summary>
		/// <param name="gameTime">Useful for deterministic execution</param>
		protected override void Draw(GameTime gameTime)
		{
			// Recomputed from the vw and vh of the latest Update, so layout follows resizes.
			boxSize = Math.Min(vw, vh) / 10;
			// Windows are kept at least 200 pixels high and wide.
			if (vh < MIN_SCREEN_SIZE)
			{
				_graphics.PreferredBackBufferHeight = MIN_SCREEN_SIZE;
			}
			if (vw < MIN_SCREEN_SIZE)
			{
				_graphics.PreferredBackBufferWidth = MIN_SCREEN_SIZE;
			}
			_graphics.ApplyChanges();
			// In windowed mode, width is set from height at 16:9. Example: a client height of 600
			// gives 600 * 16 / 9 = 1066 in integer arithmetic.
			if (!isFullscreen && vh * 1.0f / vw < 16f / 9f)
			{
				_graphics.PreferredBackBufferWidth = Window.ClientBounds.Height * 16 / 9;
				_graphics.PreferredBackBufferHeight = Window.ClientBounds.Height;
			}
			_graphics.ApplyChanges();
			_spriteBatch.Begin();
			GraphicsDevice.Clear(Color.Black);
			// Text and texture scale follow square size; boxSize 108 gives 0.85 * 108 / 100 =
			// 0.918.
			float scale = 0.85f * boxSize / 100f;
			// ContentManager returns its cached asset after the first load, so this per-frame call
			// does not reload the file.
			Texture2D icon = Content.Load<Texture2D>("Icon");
			if (currentScreen == Screens.loading)
			{
				// The splash fades with a sine over time divided by 2000 ms. It peaks at 255 near
				// 3.1 s, and when the value falls to -50, after about 6.7 s, the screen switches
				// to rules.
				int opacityInt = (int)(Math.Sin(gameTime.TotalGameTime.TotalMilliseconds / 2000) * 255);
				if (opacityInt <= -50)
				{
					currentScreen = Screens.rules;
				}
				Vector2 iconPosition = GameLogicHelper.FullCenterTexture(0, vw, 0, vh, icon, scale);
				_spriteBatch.Draw(icon, iconPosition, null, new Color(opacityInt, opacityInt, opacityInt, opacityInt), 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
			}
			else
			{
				// Between two-player turns only the hand-over message is drawn, so neither player
				// sees the other's board; it is not shown once the game is over.
				if (endOfTurn && !isCheckmate && !isStalemate)
				{
					string endOfTurnString = "Press Space to continue playing as " + (chessboard.whiteToMove ? "white" : "black");
					SpriteFont font = fontDict["small"];
					Vector2 vector = GameLogicHelper.FullCenter(0, vw, 0, vh, endOfTurnString, font, scale);
					_spriteBatch.DrawString(font, endOfTurnString, vector, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
				}
				else
				// Main Game Loop
				{
					if (currentScreen == Screens.game)
					{
						// Legal squares are recomputed before drawing, because the board and
						// pieces are drawn only for squares the side to move can reach.
						gameLogicHelper.FindLegalSquares();
						chessboard.DrawChessboard(gameLogicHelper.currentPiece, gameLogicHelper.legalSquares, gameLogicHelper.selectedSquare, gameLogicHelper.selectTurn, gameLogicHelper.someoneInCheck, checkCanBeStopped);
						chessboard.DrawPiece(gameLogicHelper.legalSquares, chessboard.whiteToMove, textureDict);
						// The back button's horizontal span is used to centre the end-of-game text
						// above it.
						int backButtonLeft = buttonDict["BackButton"].bounds.X;
						int backButtonRight = backButtonLeft + buttonDict["BackButton"].bounds.Width;
						if (gameLogicHelper.drawPawnPromotion)
						{
							// The promotion overlay is passed references to the helper's current
							// piece, promotion flag and promotion square.
							chessboard.DrawPawnPromotion(gameLogicHelper.currentSquareForPromotion, chessboard.whiteToMove, ref gameLogicHelper.currentPiece, ref gameLogicHelper.drawPawnPromotion, ref gameLogicHelper.currentSquareForPromotion);
						}
						else if (isStalemate || isCheckmate)
						{
							string checkString = isStalemate ? " Stalemate\n\nNobody wins" : "Checkmate";
							SpriteFont font = fontDict["medium"];
							Vector2 vector = new Vector2(GameLogicHelper.CenterHorizontally(backButtonLeft, backButtonRight, checkString, font, scale), vh / 2 - 2 * boxSize);
							_spriteBatch.DrawString(font, checkString, vector, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
							font = fontDict["small"];
							checkString = "Use the Left/Right Buttons";
							// The hint line is drawn one box higher and 20 * scale to the left of
							// the result text.
							vector.Y -= boxSize;
							vector.X -= 20 * scale;
							_spriteBatch.DrawString(font, checkString, vector, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
							buttonDict["BackButton"].DrawButton(_spriteBatch, scale, boxSize);
						}
						else
						{
							chessboard.DrawLightbulb();
							buttonDict["OpenMenuButton"].DrawButton(_spriteBatch, scale, boxSize);
						}
					}
					else if (currentScreen == Screens.endGame)
					{
						// Reaching the endGame screen, which the Quit button targets, ends the
						// program.
						Exit();
					}
					else if (currentScreen == Screens.options)
					{
						screensDict["options"].Draw(GraphicsDevice);
						// The options back button returns to the pause screen only when options
						// was opened from it; otherwise it goes to the main menu.
						if (lastScreen != Screens.gamePause)
						{
							buttonDict["BackButton"].DrawButton(_spriteBatch, scale, boxSize);
						}
						else
						{
							buttonDict["GamePauseBackButton"].DrawButton(_spriteBatch, scale, boxSize);
						}
					}
					else
					{
						// Every remaining screen is drawn from the description whose key matches
						// the enum name.
						currentGameState = screensDict[currentScreen.ToString()];
						currentGameState.Draw(GraphicsDevice);
					}
				}
			}
			_spriteBatch.End();
			// Clearing the flag here makes one click apply for a single frame only.
			leftMousePressed = false;
			base.Draw(gameTime);
		}
		/// <summary>
		/// Start a new game.
		/// </summary>
		public void NewBoard()
		{
			// Reset Variables
			isCheckmate = false;
			// The game state is reset, a new board and helper are built, and the start position is
			// stored as snapshot 0.
			isStalemate = false;
			pieceStates.Clear();
			gameStates.Clear();
			endTime = 0;
			GameLogicHelper.lightTime = 0;
			GameLogicHelper.isLightRound = false;
			chessboard = new Chessboard(Content, _spriteBatch, GraphicsDevice);
			chessboard.SetupPieces();
			gameLogicHelper = new GameLogicHelper(chessboard);
			gameStates.Add(GameLogicHelper.CloneArray(chessboard.pieceIDs));
			pieceStates.Add(GameLogicHelper.CloneArray(chessboard.piecesOnBoard));
			squaresContainingPieces = new List<int>();
			// Builds the AI candidate list from the first and last sixteen square indices: 0..15
			// and 48..63, 32 squares in total.
			for (int i = 0; i < 16; i++)
			{
				squaresContainingPieces.Add(i);
				squaresContainingPieces.Add(i + 48);
			}
			turn = 1;
		}
		/// <summary>
		/// Move the selected piece to a selected square, do things like Castling, the en Passant rule and so on.
		/// </summary>
		private void MovePiece()
		{
			// Castling
			if (gameLogicHelper.currentPiece is King k && gameLogicHelper.castleValue != 0 && (chosenSquare == 2 || chosenSquare == 6 || chosenSquare == 58 || chosenSquare == 62))
			{
				gameLogicHelper.possibleEnPassant = false;
				k.Castle(chosenSquare, gameLogicHelper.selectedSquare, chessboard.pieceIDs, chessboard.piecesOnBoard);
			}
			// EnPassant
			else if (gameLogicHelper.currentPiece is Pawn && gameLogicHelper.possibleEnPassant && ((gameLogicHelper.currentPiece.ID == 1 && chosenSquare == gameLogicHelper.enPassantSquare + 8) || (gameLogicHelper.currentPiece.ID == 11 && chosenSquare == gameLogicHelper.enPassantSquare - 8)))
			{
				chessboard.pieceIDs[gameLogicHelper.enPassantSquare] = 0;
				chessboard.piecesOnBoard[gameLogicHelper.enPassantSquare] = null;
				gameLogicHelper.possibleEnPassant = false;
			}
			else if (gameLogicHelper.currentPiece is Pawn && Math.Abs(gameLogicHelper.selectedSquare - chosenSquare) == 16)
			{
				gameLogicHelper.possibleEnPassant = true;
				gameLogicHelper.enPassantSquare = chosenSquare;
			}
			else
			{
				// Any other move cancels en passant, so the chance lasts for only one reply.
				gameLogicHelper.possibleEnPassant = false;
			}
			// Execute default move
			chessboard.pieceIDs[gameLogicHelper.selectedSquare] = 0;
			chessboard.pieceIDs[chosenSquare] = gameLogicHelper.currentPieceID;
			chessboard.piecesOnBoard[chosenSquare] = gameLogicHelper.currentPiece;
			chessboard.piecesOnBoard[gameLogicHelper.selectedSquare] = null;
			gameLogicHelper.currentPiece.currentSquare = chosenSquare;
			// PawnPromotion runs after the piece reaches its square; if it sets drawPawnPromotion,
			// the snapshot and turn increment below wait.
			gameLogicHelper.PawnPromotion(chosenSquare);
			gameLogicHelper.currentPiece.hasMoved = true;
			gameLogicHelper.currentPiece.ClearLegalSquares();
			// The side is flipped before the check test and the scan, so both apply to the player
			// who moves next.
			chessboard.whiteToMove = !chessboard.whiteToMove;
			gameLogicHelper.someoneInCheck = gameLogicHelper.TestForCheck();
			// Testing for checkmate and stalemate
			for (int i = 0; i < 64; i++)
			{
				if (chessboard.piecesOnBoard[i] != null)
				{
					gameLogicHelper.SelectPiece(i);
					if ((chessboard.whiteToMove && gameLogicHelper.currentPiece.ID < 10) || (!chessboard.whiteToMove && gameLogicHelper.currentPiece.ID > 10))
					{
						gameLogicHelper.currentPiece.ClearLegalSquares();
						continue;
					}
					else
					{
						gameLogicHelper.TestForCheckmate(ref checkCanBeStopped);
						if (checkCanBeStopped)
						{
							gameLogicHelper.currentPiece.legalSquares.Clear();
							break;
						}
					}
				}
				// Clears the legal squares left on the currently selected piece, so the scan
				// leaves no highlights behind.
				gameLogicHelper.currentPiece.legalSquares.Clear();
			}
			// With no move found, the result depends on check: someoneInCheck of -1 means no
			// check, which gives stalemate; anything else gives checkmate.
			if (!checkCanBeStopped)
			{
				if (gameLogicHelper.someoneInCheck != -1)
				{
					isCheckmate = true;
				}
				else
				{
					isStalemate = true;
				}
			}
			// Prepare next Turn at once
			gameLogicHelper.selectTurn = true;
			gameLogicHelper.selectedSquare = -1;
			// The snapshot and turn increment happen only when no promotion choice is pending.
			if (!gameLogicHelper.drawPawnPromotion)
			{
				gameStates.Add(GameLogicHelper.CloneArray(chessboard.pieceIDs));
				pieceStates.Add(GameLogicHelper.CloneArray(chessboard.piecesOnBoard));
				turn++;
			}
			SoundEffectInstance moveSound = soundDict["move"].CreateInstance();
			// rnd.Next(-100, 100) returns -100..99, so the pitch falls between -1.00 and 0.99.
			moveSound.Pitch = rnd.Next(-100, 100) / 100f;
			moveSound.Volume *= sfxVolume;
			moveSound.Play();
		}

		/// <summary>
		/// Member names double as screensDict keys for screens drawn through the dictionary lookup
		/// in Draw.
		/// </summary>
		public enum Screens
		{
			stateButton,
			loading,
			menu,
			game,
			options,
			rules,
			credits,
			credits2,
			gamePause,
			menuPause,
			endGame
		}
		/// <summary>
		/// Button targets that trigger an action instead of switching screens.
		/// </summary>
		public enum OptionButtons
		{
			sfxPlus,
			sfxMinus,
			soundPlus,
			soundMinus,
			toggleAi,
			openMenu
		}
	}
}
