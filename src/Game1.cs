/*
 * Runs a color-matching game in which colored blocks fall into seven columns and the player fires
 * colored paddles leftwards to clear blocks of the same color, built on the XNA Game loop. Update
 * reads the chosen player's gamepad and keyboard, lowers the cross-fade alpha and hands the frame
 * to one per-mode update method. Draw paints the current mode at full color and then the mode left
 * last on top with the fading alpha. SwitchGameMode is the only place that changes GameMode: it
 * tears down the old mode and sets up the new one (level start, menu reset, highscore prompt). The
 * nested block, particle, menu, player and combo classes share the game's static fields: the block
 * pool, per-column counts, score, bonus time, scale factor and unscaled tile-safe margins. All
 * layout is done in a 1920x1080 space, offset by the unscaled margins and multiplied by
 * scalefactor for smaller back buffers.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace IceCrush
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Owns the back-buffer settings; LoadContent may lower them to 1280x720 and apply the
        /// change.
        /// </summary>
        private GraphicsDeviceManager graphics;

        //graphics stuff
        private static SpriteBatch spriteBatch;
        /// <summary>
        /// Static so the nested block and player classes can draw text; its character set also
        /// filters typed highscore names in Keyboardtextinput.
        /// </summary>
        private static SpriteFont standartFont;

        private Texture2D BGStartScreenTexture;
        private Texture2D BGMenuScreenTexture;
        private Texture2D BGScreenTexture;
        private Texture2D BGGameScreenTexture;
        private Texture2D BGGameScreenZoomTexture;
        private Texture2D BGTorleRioScreenTexture;
        private Texture2D BGIxmeTixScreenTexture;
        private Texture2D BGGameOverScreenTexture;
        private Texture2D HighscoreBackTexture;
        /// <summary>
        /// Holds the howToPlayScreens pages; currentHowToPlayScreenIndex picks the page and wraps
        /// from 4 back to 0.
        /// </summary>
        private Texture2D[] howToPlayTextures;
        private int currentHowToPlayScreenIndex = 0;
        private const int howToPlayScreens = 5;
        /// <summary>
        /// Cross-fade progress after a page turn, from 0 up to 2: below 1 the previous page fades
        /// out, from 1 to 2 the current one fades in, and 2 means settled, which is also the start
        /// value.
        /// </summary>
        private float howToPlayAlpha = 2f;

        private Rectangle howToPlayRect;
        private Rectangle highscoreBackRect;

        private Texture2D continueTexture;
        private Texture2D backToMenuTexture;
        private Texture2D bottomBarTexture;
        private Texture2D buttonsTexture;
        private Texture2D topBarTexture;
        private Texture2D topBarBackTexture;
        /// <summary>
        /// Static because getExplosionTexture falls back to it for block types without a particle
        /// texture of their own, and the ambient drip emitter draws it.
        /// </summary>
        private static Texture2D dropTexture;
        private Texture2D barTexture;
        private Texture2D blankTexture;

        private Texture2D bombSignTexture;
        private Texture2D bombSignMoveTexture;
        private Texture2D shotSignTexture;
        private Texture2D shotSignMoveTexture;

        private Texture2D comboSignTexture;

        private static Texture2D particleYellowTexture;
        private static Texture2D particleRedTexture;
        private static Texture2D particleBlueTexture;
        private static Texture2D particleGreenTexture;
        private static Texture2D particleBombTexture;

        /// <summary>
        /// Indexed by EBlockType and sized by EBLOCKTYPE_END, so the enum order must match the
        /// loading in LoadContent.
        /// </summary>
        private static Texture2D[] blockTextures;

        /// <summary>
        /// Only the alpha acts as a fade: SwitchGameMode raises it to 255, Update lowers it every
        /// frame, and while it is above 0 Draw paints the previous mode over the new one with this
        /// tint.
        /// </summary>
        private Color defaultSceneColorFadeOut = Color.White;

        private Texture2D pauseTexture;
        private Texture2D levelCompleteTexture;

        /// <summary>
        /// Static so CPlayer.update can read the buttons; Update copies the current states into the
        /// previous ones after the mode update, so every pressed-now-but-up-before test fires once
        /// per press.
        /// </summary>
        private static GamePadState currentGamePadState;
        private static GamePadState previousGamePadState;

        private static KeyboardState currentKeyboardState;
        private static KeyboardState previousKeyboardState;
        
        /// <summary>
        /// Callbacks for the asynchronous Guide calls; created in LoadContent before any Guide call
        /// uses them.
        /// </summary>
        private AsyncCallback StorageDevicecallBack;
        private AsyncCallback ErrorMarketplacecallBack;
        private StorageDevice storagedevice;
        private StorageContainer container;

        /// <summary>
        /// Factor from the 1920x1080 layout space to the back buffer: 1 at full HD, 1280/1920 ≈
        /// 0.667 for a 720p buffer, or 1130/1920 ≈ 0.589 when the window is lower than 720 pixels.
        /// </summary>
        private static float scalefactor = 1.0f;
        private int realVideoHeight;
        private int realVideoWidth;
        private float realScalefactor;

        /// <summary>
        /// lastGameMode tells Draw which screen to fade out; both fields are written only by
        /// SwitchGameMode.
        /// </summary>
        private EGMODE GameMode;
        private EGMODE lastGameMode;
        /// <summary>
        /// Copied from Guide.IsTrialMode on the start screen; while true the menu keeps its buy
        /// entry, and menuUpdate drops it once the game is bought.
        /// </summary>
        private bool trial = false;
        private bool fullhd = false;

        public enum EGMODE
        {
            GMODE_START = 1,
            GMODE_TORLERIO,
            GMODE_IXMETIX,
            GMODE_GAME,
            GMODE_MENU,
            GMODE_GAMEOVER,
            GMODE_HIGHSCORE,
            GMODE_HOWTOPLAY,
            GMODE_BUY,
            GMODE_END

        };

        /// <summary>
        /// Scaled screen rectangles of the unsafe borders, used for drawing; their widths and
        /// heights are 0 unless the window is lower than 720 pixels.
        /// </summary>
        private Rectangle tilesafeLeft;
        private Rectangle tilesafeRight;
        private Rectangle tilesafeTop;
        private Rectangle tilesafeBottom;

        /// <summary>
        /// Unscaled layout-space copies of the borders: layout code adds these margins to a layout
        /// position first and then multiplies the sum by scalefactor.
        /// </summary>
        private static Rectangle tilesafeLeftReal;
        private static Rectangle tilesafeRightReal;
        private static Rectangle tilesafeTopReal;
        private static Rectangle tilesafeBottomReal;


        /// <summary>
        /// Pad whose Start button left the start screen; Update reads only this pad and keyboard,
        /// and the highscore name prompt opens for this index.
        /// </summary>
        private PlayerIndex playerOne;
        /// <summary>
        /// Set once a sign-in panel has been opened, so startScreenUpdate keeps polling for a gamer
        /// signed in on playerOne.
        /// </summary>
        private Boolean startPlayerSelected = false;

        /// <summary>
        /// Scratch rectangle that every draw method overwrites before each Draw call, so no value
        /// in it survives between calls.
        /// </summary>
        private Rectangle recBG;
        /// <summary>
        /// Only Y is changed, by the earthquake in gameUpdate; draw methods add it to the
        /// background position.
        /// </summary>
        private Rectangle recWorld;

        private Rectangle pauseRect;
        private Rectangle levelCompleteRect;
        
        /// <summary>
        /// One-shot flags for menuUpdate: the storage selector opens once and the highscore file is
        /// read once.
        /// </summary>
        private bool storageDisplay = false;
        private bool HighscoreLoaded = false;
        
        /// <summary>
        /// Set only while the highscore file is loaded, from the storage container's path; saving
        /// writes to the same path.
        /// </summary>
        private string filename;

        private CMenu menu;
        private CMenu pauseMenu;

        private CPlayer player;

        /// <summary>
        /// Fixed pool of maxBlocks slots shared by falling blocks, bombs, special blocks and fired
        /// paddles; a slot is free when isThere is false and is reused through init.
        /// </summary>
        private static CBlocks[] Blocks;
        private const int maxBlocks = 100;

        /// <summary>
        /// Seconds since the last spawned block, compared with emittSpeed, the randomly drawn wait
        /// in seconds; minEmittSpeed and maxEmittSpeed bound that wait in milliseconds.
        /// </summary>
        private float emittBlock = 0f;
        private float emittSpeed = 0f;
        private int minEmittSpeed = 1000;
        private int maxEmittSpeed = 5000;

        private static Random random;
        private int level = 1;
        /// <summary>
        /// Seconds until the next ambient drip; redrawn between 0.5 and 5 after each drip.
        /// </summary>
        private float emitDropSpeed = 0.5f;
        private static int maxDrops = 100;

        /// <summary>
        /// blockRows is the number of columns blocks fall into (one blockArray entry each), and
        /// blockColumns is the most blocks a column may take.
        /// </summary>
        private int blockRows = 7;
        private int blockColumns = 8;

        /// <summary>
        /// 1 during a frame in which the super shot touches a block; gameUpdate clears it at the
        /// start of each frame and shakes the world while it is set.
        /// </summary>
        private int earthShake = 0;

        private int shakeDirection = 0;

        private SoundEffect comboSnd;

        private SoundEffect shakeSndEffect;

        private static SoundEffect pengSnd;
        private SoundEffectInstance shakeSnd;

        private static SoundEffect hitSnd;
        private SoundEffect wrongSnd;

        private static SoundEffect swingSnd;

        private static SoundEffect blubSnd;

        private static SoundEffect pongSnd;

        private SoundEffect gameLoopEffect;
        private SoundEffectInstance gameLoopSnd;

        private SoundEffect countDownSnd;

        /// <summary>
        /// Bonus seconds for the level: 90 at start, counted down during play, raised by 10 per
        /// combo and turned into score on the level-complete screen.
        /// </summary>
        private static float bonusTime = 0.0f;

        /// <summary>
        /// blocksCount counts the field's non-paddle blocks (above 45 starts the lose countdown);
        /// blockArray holds the same count per column and decides where new blocks may fall.
        /// </summary>
        private static int blocksCount = 0;
        private static int[] blockArray;

        private static int score;
        private static Vector2 scorePos;
        private static Vector2 bonusTimePos;

        private Vector2 levelPos;

        private Vector2 levelDoneHLBonusPos;
        private Vector2 levelDoneHLTimePos;
        private Vector2 levelDoneHLScorePos;

        private Vector2 levelDoneXScorePos;
        private Vector2 levelDoneBonusPos;

        private Vector2 levelDoneTimePos;
        private Vector2 levelDoneEqualPos;
        private Vector2 levelDoneScorePos;

        private Vector2 gameOverScorePos;

        private Vector2 highscoreRangPos;
        private Vector2 highscoreNamePos;
        private Vector2 highscoreScorePos;
        private Vector2 highscoreLevelPos;
        private Vector2 highscoreTimePos;

        private float highscoreFirstLine;
        private float highscoreLineDistance;

        private CDropEmitter dropEmitter;

        /// <summary>
        /// Set to 1000 at each level start and lowered once per destroyed non-paddle block; at 0
        /// gameUpdate ends the level.
        /// </summary>
        public static int destroyedBlocks = 0;

        /// <summary>
        /// One emitter per pool slot; each frees itself when its particles have died, so
        /// explosion() can take the first one with isThere false.
        /// </summary>
        private static CDropEmitter[] explosionEmitter;

        /// <summary>
        /// Trail of a fired super shot; the shot's block emits into it every frame.
        /// </summary>
        private static CDropEmitter superShotEmitter;

        private const int paddleSizeWidth = 133;
        private const int paddleSizeHeight = 101;

        private float emitDropTimer = 0f;
        private float globalScreenTimer = 0f;

        /// <summary>
        /// barWidth is the bonus meter in layout pixels, kept within 0 to 1041; drawBarWidth
        /// follows it smoothly for drawing.
        /// </summary>
        private float barWidth = 0f;
        private float drawBarWidth = 0f;

        private const int blockSize = 128;

        private int comboBlocks = 0;

        private float comboTime = 0.0f;
        private CComboScore comboScore;

        /// <summary>
        /// Bonus held by the player: 0 none, 1 super shot, 2 bomb.
        /// </summary>
        private int bonusShot = 0;

        private Rectangle shotSign;
        private Rectangle bombSign;

        /// <summary>
        /// Seconds left before game over while the field holds more than 45 blocks; refilled to
        /// endTime whenever it holds 45 or fewer.
        /// </summary>
        public float endTimer = endTime;
        private float endTimerScale = 1f;
        private const float endTime = 10f;
        private Vector2 endTimePos;

        private CHighscore Highscore;

        /// <summary>
        /// null until the keyboard prompt answers; Keyboardtextinput then stores the filtered name,
        /// which may be empty.
        /// </summary>
        private string playerName;
        
        /// <summary>
        /// Sign animation state: exactly 1 shows the sign, values between 1 and 1.5 grow and fade
        /// it out, and 1.5 or more hides it.
        /// </summary>
        private float bombSignScale = 1f;
        private float shotSignScale = 1f;

        /// <summary>
        /// Mode chosen in the menu, entered once the menu's fade-out has finished.
        /// </summary>
        private EGMODE switchedGameMode = EGMODE.GMODE_MENU;

        private AsyncCallback KeyinputcallBack;

        /// <summary>
        /// saveHighscore marks a pending highscore check after a game; savescore becomes true once
        /// that check is settled, whether the score was recorded or did not qualify.
        /// </summary>
        private bool saveHighscore = false;
        private bool savescore = false;
        private string defaultName;

        /// <summary>
        /// Fade-in of the continue button on the level-complete screen, in seconds; times 255 gives
        /// its alpha.
        /// </summary>
        private float buttonalpha;
        private bool pause;
        
        //vars for timing
        private float gameTime = 0.0f;

        /// <summary>
        /// Seconds left of the background flash: set to 0.5 when a bomb or special block goes off
        /// and counted down by gameUpdate.
        /// </summary>
        public static float backgoundZoomTime = 0f;

        /// <summary>
        /// Asks for a 1920x1080 full-screen buffer, which LoadContent lowers to 1280x720 if the
        /// window is not 1920 wide. The gamer services component is what the Guide and signed-in
        /// gamer calls throughout the game rely on.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            graphics.PreferredBackBufferWidth = 1920;
            graphics.PreferredBackBufferHeight = 1080;
            graphics.IsFullScreen = true;
        }

        /// <summary>
        /// Leaves the current mode, sets up the new one and starts a cross-fade of about half a
        /// second. The first switch resets state owned by the mode being left, and the second
        /// prepares the new mode. GameMode and lastGameMode are updated only at the end, so both
        /// switches still see the old mode.
        /// </summary>
        void SwitchGameMode(EGMODE newGameMode)
        {
            //ausblenden
            globalScreenTimer = 0f;
            // Full alpha: Update then lowers it to 0, and meanwhile Draw paints the old mode over
            // the new one.
            defaultSceneColorFadeOut.A = 255;

            switch (GameMode)
            {
                case EGMODE.GMODE_START:
                    // The start screen is left only once per run, so in the full version the last
                    // menu entry, buy, is removed exactly once; a trial keeps it until menuUpdate
                    // sees the purchase.
                    if (trial == false)
                    {
                        menu.removeLastEntry();
                    }
                    break;
                case EGMODE.GMODE_MENU:
                    // Leaving the menu starts a fresh run: level 1, an empty bonus bar, no held
                    // bonus and both signs hidden at scale 1.5.
                    level = 1;
                    barWidth = 0f;
                    bonusShot = 0;
                    bombSignScale = 1.5f;
                    shotSignScale = 1.5f;
                    break;

                case EGMODE.GMODE_GAME:
                case EGMODE.GMODE_GAMEOVER:
                    // A game that ends, or is left from the pause menu, never carries its pause
                    // into the next one.
                    pause = false;

                    // Only a return to the menu asks for a highscore entry; menuUpdate picks up
                    // saveHighscore and clears it through savescore. The last name is cleared so
                    // the entry waits for this prompt's own answer.
                    if (newGameMode == EGMODE.GMODE_MENU)
                    {
                        saveHighscore = true;
                        savescore = false;
                        playerName = null;
                    }


                    break;

                case EGMODE.GMODE_HIGHSCORE:
                    barWidth = 0f;
                    break;
                case EGMODE.GMODE_HOWTOPLAY:
                    
                    break;
                    


            }

            switch (newGameMode)
            {
                case EGMODE.GMODE_START:

                    break;

                case EGMODE.GMODE_MENU:
                    //finde gamertag
                    if (defaultName == "Player")
                    {
                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {

                            defaultName = gamer.Gamertag;
                            break;

                        }      
                    }

                    // Restarts the menu's fade-in with the first entry selected.
                    menu.reset();

                    break;
                case EGMODE.GMODE_GAMEOVER:
                    gameLoopSnd.Stop();
                    break;
                case EGMODE.GMODE_GAME:
                    // A level starts from an empty field: not completed, no blocks counted, a full
                    // countdown and no combo in progress.
                    levelDone = false;
                    blocksCount = 0;
                    endTimer = endTime;
                    endTimerScale = 1f;
                    comboScore.reset();
                    comboTime = 0f;
                    comboBlocks = 0;

                    // Slots are freed without destroy(), so this clearing gives no score,
                    // explosions or counter changes.
                    for (int i = 0; i < maxBlocks; i++)
                    {
                        Blocks[i].isThere = false;
                    }

                    // The per-column counts must agree with the now empty pool, otherwise
                    // findRandomBlockFallPosition would treat columns as occupied.
                    for (int i = 0; i < blockRows; i++)
                    {
                        blockArray[i] = 0;
                    }

                    // Starting blocks grow with the level and stop at 30: level 1 gives 21, level
                    // 10 and above give 30.
                    int rndblock = 20 + level;
                    if (rndblock > 30)
                    {
                        rndblock = 30;
                    }
                    addBlock(rndblock);

                    // Spawn waits shrink with the level. Level 4: 900 to 4300 ms. Level 20: 500 to
                    // 1500 ms. At level 30 the raw maximum is -250 and is clamped up to the
                    // minimum, so both are 250 ms, and from there on the maximum equals the
                    // minimum.
                    minEmittSpeed = 1000 - (level*25);
                    maxEmittSpeed = 5000 - (level*175);

                    minEmittSpeed = MathHelper.Clamp(minEmittSpeed, 100, 1000);
                    maxEmittSpeed = MathHelper.Clamp(maxEmittSpeed, minEmittSpeed, 5000);

                    destroyedBlocks = 1000;

                    // Each level starts with 90 bonus seconds.
                    bonusTime = 90.0f;

                    backgoundZoomTime = 0f;

                    // The looped music instance starts again on every level.
                    gameLoopSnd.Play();

                    // Score and play time carry over between levels and are reset only when level
                    // 1 starts, which leaving the menu ensures.
                    if (level == 1)
                    {
                        score = 0;
                        gameTime = 0.0f;
                    }



                    break;




            }


            // Remembered for Draw's cross-fade.
            lastGameMode = GameMode;
            GameMode = newGameMode;

        }

        protected override void Initialize()
        {
            



            base.Initialize();
        }
        /// <summary>
        /// Chooses the resolution and borders from the window size, loads all content, builds every
        /// screen position, the block and emitter pools, the menus and the player, and then enters
        /// the start screen. Positions depend on scalefactor and the border rectangles, so those
        /// must be settled before anything else is laid out.
        /// </summary>
        protected override void LoadContent()
        {

            // With a variable time step each Update receives the real elapsed time, and all
            // movement and timers scale by it.
            IsFixedTimeStep = false;

            // Sentinel that SwitchGameMode replaces with the first signed-in gamertag on entering
            // the menu.
            defaultName = "Player";

            StorageDevicecallBack = new AsyncCallback(StorageDevice);
            ErrorMarketplacecallBack = new AsyncCallback(ErrorMarketplace);

            scalefactor = 1.0f;

            realVideoWidth = Window.ClientBounds.Width;
            realVideoHeight = Window.ClientBounds.Height;
            realScalefactor = 1920f / realVideoWidth;

            // Windows lower than 720 pixels get fixed borders in layout space (125 left, 65 top,
            // 45 bottom and a right strip at 1840); otherwise every border is empty and lies on
            // the screen edge.
            if (realVideoHeight < 720)
            {
                tilesafeLeft = new Rectangle(0, 0, 125, 1080);
                tilesafeLeftReal = new Rectangle(0, 0, 125, 1080);

                tilesafeRight = new Rectangle(1840, 0, 30, 1080);
                tilesafeRightReal = new Rectangle(1840, 0, 30, 1080);

                tilesafeTop = new Rectangle(0, 0, 1920, 65);
                tilesafeTopReal = new Rectangle(0, 0, 1920, 65);

                tilesafeBottom = new Rectangle(0, 1035, 1920, 45);
                tilesafeBottomReal = new Rectangle(0, 1035, 1920, 45);
            }
            else
            {
                tilesafeLeft = new Rectangle(0, 0, 0, 1080);
                tilesafeRight = new Rectangle(1920, 0, 0, 1080);

                tilesafeLeftReal = new Rectangle(0, 0, 0, 1080);
                tilesafeRightReal = new Rectangle(1920, 0, 0, 1080);

                tilesafeTop = new Rectangle(0, 0, 1920, 0);
                tilesafeTopReal = new Rectangle(0, 0, 1920, 0);

                tilesafeBottom = new Rectangle(0, 1080, 1920, 0);
                tilesafeBottomReal = new Rectangle(0, 1080, 1920, 0);
            }

            // Only a window exactly 1920 wide keeps the full-HD buffer and scalefactor 1; any
            // other width switches to 1280x720.
            if (realVideoWidth == 1920)
            {
                fullhd = true;
                
            }
            else
            {
                graphics.PreferredBackBufferWidth = 1280;
                graphics.PreferredBackBufferHeight = 720;

                if (realVideoHeight < 720)
                {
                    // Lower windows also shrink the picture by 150 buffer pixels in width: (1280 -
                    // 150) / 1920 ≈ 0.589, against 1280 / 1920 ≈ 0.667 otherwise.
                    scalefactor = (graphics.PreferredBackBufferWidth - 150f) / 1920f;
                }
                else
                {
                    scalefactor = graphics.PreferredBackBufferWidth / 1920f;
                }
                graphics.ApplyChanges();
                fullhd = false;
            }

            if (fullhd == true)
            {
                // Text is drawn without scaling except the end-timer digits, so the lower
                // resolution loads the smaller font instead.
                standartFont = Content.Load<SpriteFont>("stdFontHD");
            }
            else
            {
                standartFont = Content.Load<SpriteFont>("stdFont");
                realScalefactor *= scalefactor;

                // Scales the screen copies of the borders into buffer pixels while the Real copies
                // stay in layout units. With 0.589 the 125-wide left border becomes 73 pixels and
                // the 65-high top border 38.
                tilesafeLeft.Width = (int)(tilesafeLeft.Width * scalefactor);
                tilesafeLeft.Height = (int)(tilesafeLeft.Height * scalefactor);

                tilesafeRight.X = (int)(tilesafeRight.X * scalefactor);

                tilesafeTop.Width = (int)(tilesafeTop.Width * scalefactor);
                tilesafeTop.Height = (int)(tilesafeTop.Height * scalefactor);

                tilesafeBottom.Y = (int)(tilesafeBottom.Y * scalefactor);
                tilesafeBottom.Width = (int)(tilesafeBottom.Width * scalefactor);
                tilesafeBottom.Height = (int)(tilesafeBottom.Height * scalefactor);
            }

            // Spritebatch initialization 
            // Sprites blend by their source alpha (BlendState.NonPremultiplied), so a tint's alpha
            // fades them over the scene below.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // A 50 Hz display mode asks for 20 ms frames.
            if (GraphicsDevice.DisplayMode.RefreshRate == 50) //look for PAL 50Hz
            {
                TargetElapsedTime = new System.TimeSpan(0, 0, 0, 0, 20);
            }

            // Plain texture tinted black to cover the top border during play.
            blankTexture = Content.Load<Texture2D>("Gfx\\blank");

            BGStartScreenTexture = Content.Load<Texture2D>("Gfx\\IceCrushStart");
            BGMenuScreenTexture = Content.Load<Texture2D>("Gfx\\Titlescreen");
            BGScreenTexture = Content.Load<Texture2D>("Gfx\\TitlescreenEmpty");
            BGGameScreenTexture = Content.Load<Texture2D>("Gfx\\background");
            BGGameScreenZoomTexture = Content.Load<Texture2D>("Gfx\\backgroundZoom");
            BGTorleRioScreenTexture = Content.Load<Texture2D>("Gfx\\TorleRio_Logo");
            BGIxmeTixScreenTexture = Content.Load<Texture2D>("Gfx\\HD_Gaming");
            BGGameOverScreenTexture = Content.Load<Texture2D>("Gfx\\gameOver");
            HighscoreBackTexture = Content.Load<Texture2D>("Gfx\\highscoreBack");

            howToPlayTextures = new Texture2D[howToPlayScreens];
            howToPlayTextures[0] = Content.Load<Texture2D>("Gfx\\howToPlay1");
            howToPlayTextures[1] = Content.Load<Texture2D>("Gfx\\howToPlay2");
            howToPlayTextures[2] = Content.Load<Texture2D>("Gfx\\howToPlay3");
            howToPlayTextures[3] = Content.Load<Texture2D>("Gfx\\howToPlay4");
            howToPlayTextures[4] = Content.Load<Texture2D>("Gfx\\howToPlay5");

            pauseTexture = Content.Load<Texture2D>("Gfx\\textPause");
            levelCompleteTexture = Content.Load<Texture2D>("Gfx\\textLevelComplete");

            // Pattern used for every position below: layout coordinate plus unscaled border, times
            // scalefactor. With the 0.589 factor and a 125 left border, this page goes to x = (268
            // + 125) × 0.589 ≈ 231.
            howToPlayRect.X = (int)((268 + tilesafeLeftReal.Width) * scalefactor);
            howToPlayRect.Y = (int)((125 + tilesafeTopReal.Height) * scalefactor);
            howToPlayRect.Width = (int)(howToPlayTextures[0].Width * scalefactor);
            howToPlayRect.Height = (int)(howToPlayTextures[0].Height * scalefactor);

            highscoreBackRect.X = (int)((-9 + tilesafeLeftReal.Width) * scalefactor);
            highscoreBackRect.Y = (int)((126 + tilesafeTopReal.Height) * scalefactor);
            highscoreBackRect.Width = (int)(HighscoreBackTexture.Width * scalefactor);
            highscoreBackRect.Height = (int)(HighscoreBackTexture.Height * scalefactor);

            // Header positions of the five highscore columns; rows are placed below them by
            // highscoreFirstLine and highscoreLineDistance.
            highscoreRangPos.X = 150+tilesafeLeftReal.Width;
            highscoreRangPos.Y = 270+tilesafeTopReal.Height;
            highscoreRangPos *= scalefactor;

            highscoreNamePos.X = 300+tilesafeLeftReal.Width;
            highscoreNamePos.Y = 270+tilesafeTopReal.Height;
            highscoreNamePos *= scalefactor;

            highscoreScorePos.X = 1030+tilesafeLeftReal.Width;
            highscoreScorePos.Y = 270+tilesafeTopReal.Height;
            highscoreScorePos *= scalefactor;

            highscoreLevelPos.X = 1300 + tilesafeLeftReal.Width;
            highscoreLevelPos.Y = 270 + tilesafeTopReal.Height;
            highscoreLevelPos *= scalefactor;

            highscoreTimePos.X = 1480+tilesafeLeftReal.Width;
            highscoreTimePos.Y = 270+ tilesafeTopReal.Height;
            highscoreTimePos *= scalefactor;

            // Row offsets are already in buffer pixels because the header positions they are added
            // to were scaled.
            highscoreFirstLine = 100f * scalefactor;
            highscoreLineDistance = 50f * scalefactor;

            comboSignTexture = Content.Load<Texture2D>("Gfx\\combo");
            
            bombSignTexture = Content.Load<Texture2D>("Gfx\\bombsign");
            shotSignTexture = Content.Load<Texture2D>("Gfx\\shotsign");    

            bombSignMoveTexture = Content.Load<Texture2D>("Gfx\\bombsignMove");
            shotSignMoveTexture = Content.Load<Texture2D>("Gfx\\shotsignMove");

            continueTexture = Content.Load<Texture2D>("Gfx\\continue");
            backToMenuTexture = Content.Load<Texture2D>("Gfx\\backToMenu");
            barTexture = Content.Load<Texture2D>("Gfx\\bar");
            bottomBarTexture = Content.Load<Texture2D>("Gfx\\bottomBar");
            topBarTexture = Content.Load<Texture2D>("Gfx\\topBar");
            topBarBackTexture = Content.Load<Texture2D>("Gfx\\topBarBack");
            buttonsTexture = Content.Load<Texture2D>("Gfx\\buttons");

            dropTexture = Content.Load<Texture2D>("Gfx\\drop");

            particleBlueTexture = Content.Load<Texture2D>("Gfx\\particle\\particleBlue");
            particleRedTexture = Content.Load<Texture2D>("Gfx\\particle\\particleRed");
            particleYellowTexture = Content.Load<Texture2D>("Gfx\\particle\\particleYellow");
            particleGreenTexture = Content.Load<Texture2D>("Gfx\\particle\\particleGreen");
            particleBombTexture = Content.Load<Texture2D>("Gfx\\particle\\particleBomb");
            
            blockTextures = new Texture2D[(int)EBlockType.EBLOCKTYPE_END];

            blockTextures[(int)EBlockType.EBLOCKTYPE_RED] = Content.Load<Texture2D>("Gfx\\blocks\\blockRed");
            blockTextures[(int)EBlockType.EBLOCKTYPE_GREEN] = Content.Load<Texture2D>("Gfx\\blocks\\blockGreen");
            blockTextures[(int)EBlockType.EBLOCKTYPE_BLUE] = Content.Load<Texture2D>("Gfx\\blocks\\blockBlue");
            blockTextures[(int)EBlockType.EBLOCKTYPE_YELLOW] = Content.Load<Texture2D>("Gfx\\blocks\\blockYellow");

            // The SHOT slots hold paddle images: EBLOCKTYPE_SHOT for the super shot, and the
            // colored ones for fired paddles drawn by CBlocks.draw.
            blockTextures[(int)EBlockType.EBLOCKTYPE_SHOT] = Content.Load<Texture2D>("Gfx\\paddles\\paddle");
            blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTRED] = Content.Load<Texture2D>("Gfx\\paddles\\paddleRed");
            blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTGREEN] = Content.Load<Texture2D>("Gfx\\paddles\\paddleGreen");
            blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTBLUE] = Content.Load<Texture2D>("Gfx\\paddles\\paddleBlue");
            blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTYELLOW] = Content.Load<Texture2D>("Gfx\\paddles\\paddleYellow");

            blockTextures[(int)EBlockType.EBLOCKTYPE_BOMB] = Content.Load<Texture2D>("Gfx\\blocks\\bomb");

            //blocks
            
            Blocks = new CBlocks[maxBlocks];

            // The pool is allocated once; blocks are recycled through their isThere flag for the
            // rest of the run.
            for (int i = 0; i < maxBlocks; i++)
            {
                Blocks[i] = new CBlocks();
            }
           
            //block controls

            blockArray = new int[blockRows];

            //init menu items
            menu = new CMenu(4);
            // Item slots are indexed by EMenuItems with buy last, which is the entry
            // removeLastEntry cuts off in the full version.
            menu.setMenuItem( (int)EMenuItems.EMENUITEM_STARTGAME, new Vector2(1240, 510), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonStartGame0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonStartGame1"));
            menu.setMenuItem((int)EMenuItems.EMENUITEM_HIGHSCORE, new Vector2(1245, 626), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonHighscores0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonHighscores1"));
            menu.setMenuItem((int)EMenuItems.EMENUITEM_HOWTOPLAY, new Vector2(1222, 738), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonHowToPlay0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonHowToPlay1"));
            menu.setMenuItem((int)EMenuItems.EMENUITEM_BUY, new Vector2(1270, 894), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonBuy0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonBuy1"));

            // The pause menu has two items, indexed by EPauseMenuItems.
            pauseMenu = new CMenu(2);
            pauseMenu.setMenuItem((int)EPauseMenuItems.EPAUSEMENUITEM_RESUME, new Vector2(813, 506), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonResume0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonResume1"));
            pauseMenu.setMenuItem((int)EPauseMenuItems.EPAUSEMENUITEM_MENU, new Vector2(760, 596), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonMainMenu0"), Content.Load<Texture2D>("Gfx\\menubuttons\\buttonMainMenu1"));

            pauseRect.X = (int)((831 + tilesafeLeftReal.Width) * scalefactor);
            pauseRect.Y = (int)((343 + tilesafeTopReal.Height) * scalefactor);
            pauseRect.Width = (int)(pauseTexture.Width * scalefactor);
            pauseRect.Height = (int)(pauseTexture.Height * scalefactor);


            levelCompleteRect.X = (int)((605 + tilesafeLeftReal.Width) * scalefactor);
            levelCompleteRect.Y = (int)((343 + tilesafeTopReal.Height) * scalefactor);
            levelCompleteRect.Width = (int)(levelCompleteTexture.Width * scalefactor);
            levelCompleteRect.Height = (int)(levelCompleteTexture.Height * scalefactor);

            //gameover
            gameOverScorePos.X = 800 + tilesafeLeftReal.Width;
            gameOverScorePos.Y = 780 + tilesafeTopReal.Height;
            gameOverScorePos *= scalefactor;

            //setup player
            Texture2D[] texture = new Texture2D[7];

            // Seven animation frames: frame 0 is the idle pose, and a shot plays frames 1 to 6
            // before CPlayer.update returns to 0; several images repeat.
            texture[0] = Content.Load<Texture2D>("Gfx\\player2");
            texture[1] = Content.Load<Texture2D>("Gfx\\player1");
            texture[2] = Content.Load<Texture2D>("Gfx\\player2");
            texture[3] = Content.Load<Texture2D>("Gfx\\player3");
            texture[4] = Content.Load<Texture2D>("Gfx\\player4");
            texture[5] = Content.Load<Texture2D>("Gfx\\player4");
            texture[6] = Content.Load<Texture2D>("Gfx\\player3");

            player = new CPlayer(new Vector2(1400, 560), texture, 7);

            //sounds

            shakeSndEffect = Content.Load<SoundEffect>("snd\\supershot");
            hitSnd = Content.Load<SoundEffect>("snd\\hit");
            pengSnd = Content.Load<SoundEffect>("snd\\peng");
            wrongSnd = Content.Load<SoundEffect>("snd\\wrong");
          
            swingSnd = Content.Load<SoundEffect>("snd\\swing");
            blubSnd = Content.Load<SoundEffect>("snd\\bjoik");
            comboSnd = Content.Load<SoundEffect>("snd\\combo");
            pongSnd = Content.Load<SoundEffect>("snd\\pong");

            gameLoopEffect = Content.Load<SoundEffect>("snd\\gameloop");
            // A looped instance, so gameUpdate can pause, resume and stop the music.
            gameLoopSnd = gameLoopEffect.CreateInstance();
            gameLoopSnd.IsLooped = true;

            countDownSnd = Content.Load<SoundEffect>("snd\\gamecountdownloop");

            // An instance, so gameUpdate can check whether the quake sound is still playing before
            // starting it again.
            shakeSnd = shakeSndEffect.CreateInstance();

            // The signs start just above the screen: y = (top border - sign height) × scalefactor,
            // a negative value that gameUpdate later animates down to the top border.
            bombSign.X = (int)((395 + tilesafeLeftReal.Width) * scalefactor);
            bombSign.Y = (int)((-bombSignTexture.Height + tilesafeTopReal.Height) * scalefactor);
            bombSign.Width = (int)(bombSignTexture.Width * scalefactor);
            bombSign.Height = (int)(bombSignTexture.Height * scalefactor);

            shotSign.X = (int)((941 + tilesafeLeftReal.Width) * scalefactor);
            shotSign.Y = (int)((-shotSignTexture.Height + tilesafeTopReal.Height) * scalefactor);
            shotSign.Width = (int)(shotSignTexture.Width * scalefactor);
            shotSign.Height = (int)(shotSignTexture.Height * scalefactor);

            endTimePos.X = 1150 + tilesafeLeftReal.Width;
            endTimePos.Y = 590 + tilesafeTopReal.Height;
            endTimePos *= scalefactor;

            // HUD text for score, bonus seconds and level sits just under the top border.
            scorePos.X = 1220 + tilesafeLeftReal.Width;
            scorePos.Y = -10 + tilesafeTopReal.Height;
            scorePos *= scalefactor;

            bonusTimePos.X = 1500 + tilesafeLeftReal.Width;
            bonusTimePos.Y = -10 + tilesafeTopReal.Height;
            bonusTimePos *= scalefactor;

            //endscreen draw init

            levelDoneHLBonusPos.X = 914 + tilesafeLeftReal.Width;
            levelDoneHLBonusPos.Y = 509 + tilesafeTopReal.Height;
            levelDoneHLBonusPos *= scalefactor;

            levelDoneHLTimePos.X = 702 + tilesafeLeftReal.Width;
            levelDoneHLTimePos.Y = 509 + tilesafeTopReal.Height;
            levelDoneHLTimePos *= scalefactor;

            levelDoneHLScorePos.X = 1142 + tilesafeLeftReal.Width;
            levelDoneHLScorePos.Y = 509 + tilesafeTopReal.Height;
            levelDoneHLScorePos *= scalefactor;


            levelDoneXScorePos.X = 833 + tilesafeLeftReal.Width;
            levelDoneXScorePos.Y = 575 + tilesafeTopReal.Height;
            levelDoneXScorePos *= scalefactor;

            levelDoneBonusPos.X = 914 + tilesafeLeftReal.Width;
            levelDoneBonusPos.Y = 575 + tilesafeTopReal.Height;
            levelDoneBonusPos *= scalefactor;

            levelDoneTimePos.X = 702 + tilesafeLeftReal.Width;
            levelDoneTimePos.Y = 575 + tilesafeTopReal.Height;
            levelDoneTimePos *= scalefactor;

            levelDoneEqualPos.X = 1066 + tilesafeLeftReal.Width;
            levelDoneEqualPos.Y = 575 + tilesafeTopReal.Height;
            levelDoneEqualPos *= scalefactor;

            levelDoneScorePos.X = 1142 + tilesafeLeftReal.Width;
            levelDoneScorePos.Y = 575 + tilesafeTopReal.Height;
            levelDoneScorePos *= scalefactor;

            levelPos.X = 1800 + tilesafeLeftReal.Width;
            levelPos.Y = -10 + tilesafeTopReal.Height;
            levelPos *= scalefactor;

            // random generator
            random = new Random();

            //scoreboard/combo init
            comboScore = new CComboScore();

            
            
            
            // GameMode still holds its default 0, which matches no case, so only the start
            // screen's empty setup runs and Draw has no previous screen to fade out.
            SwitchGameMode(EGMODE.GMODE_START);

            // Seeding previous with current keeps a button that is already held at start from
            // counting as a fresh press.
            currentGamePadState = previousGamePadState = GamePad.GetState(PlayerIndex.One);
            currentKeyboardState = previousKeyboardState = Keyboard.GetState(PlayerIndex.One);

            //init emitter
            dropEmitter = new CDropEmitter();
            // Ambient drips: born in a small box, falling at a random 300 to 1000, scale exactly 1
            // and no lifetime, so CDrop lets them accelerate until they reach the floor.
            dropEmitter.init(dropTexture, new Vector2(810, 440), new Vector2(820, 460), new Vector2(-3, 300f), new Vector2(3, 1000f));

            //explosion emitter
            explosionEmitter = new CDropEmitter[maxBlocks];

            // Explosion emitters self-destruct, so each becomes free again once its particles have
            // faded.
            for (int i = 0; i < maxBlocks; i++)
            {
                explosionEmitter[i] = new CDropEmitter();
                explosionEmitter[i].selfDestruct(true);
            }

            superShotEmitter = new CDropEmitter();
            // Super-shot trail: particles fly right at up to 500 and up or down at up to 100, with
            // scale 0.1 to 1.5 and a life of 1.5 s.
            superShotEmitter.init(particleRedTexture, Vector2.Zero, Vector2.Zero, new Vector2(0, -100f), new Vector2(500, 100f), 0.1f, 1.5f, 1.5f);

            //highscore
            Highscore = new CHighscore(this);

            // The table is filled with ten placeholder entries first; a successful load in
            // menuUpdate overwrites them.
            fillInitialHighscore();

            KeyinputcallBack = new AsyncCallback(Keyboardtextinput);
        }

        /// <summary>
        /// Keyboard prompt callback: looks at no more than the first 15 typed characters and drops
        /// any the font cannot draw, so "ab" plus a character missing from the font plus "c"
        /// becomes "abc". If EndShowKeyboardInput returns null, the name becomes the empty string,
        /// which menuUpdate records like any other name.
        /// </summary>
        public void Keyboardtextinput(IAsyncResult result)
        {
            string defText = "";
            playerName = Guide.EndShowKeyboardInput(result);
            
            if(playerName != null)
            {
                for(int i = 0; i < playerName.Length; i++)
                {
                    if (i >= 15)
                        break;
              

                    if (standartFont.Characters.Contains(playerName[i]))
                    {
                        defText = defText + playerName[i];
                    }
                }
            }

            playerName = defText;

        }

        /// <summary>
        /// Picks the particle image for a block's explosion: the four colors and the bomb have
        /// their own, and every other type uses the drop texture.
        /// </summary>
        public static Texture2D getExplosionTexture(EBlockType type)
        {
            Texture2D tex = dropTexture;

            switch (type)
            {
                case EBlockType.EBLOCKTYPE_BLUE:
                    tex = particleBlueTexture;
                    break;
                case EBlockType.EBLOCKTYPE_RED:
                    tex = particleRedTexture;
                    break;
                case EBlockType.EBLOCKTYPE_GREEN:
                    tex = particleGreenTexture;
                    break;
                case EBlockType.EBLOCKTYPE_YELLOW:
                    tex = particleYellowTexture;
                    break;
                case EBlockType.EBLOCKTYPE_BOMB:
                    tex = particleBombTexture;
                    break;
            }

            return tex;
        }

        /// <summary>
        /// Writes the highscore table on shutdown as well; saveHighscoreToDisk returns at once if
        /// no storage device was chosen.
        /// </summary>
        protected override void UnloadContent()
        {

            // save highscore
            saveHighscoreToDisk();
        }

        /// <summary>
        /// Waits for Start on any of the four pads. If a gamer is signed in on that pad, it becomes
        /// playerOne and the game moves on at once; otherwise the sign-in panel opens and later
        /// frames poll until a gamer signs in on that pad. Nothing happens while the Guide is
        /// shown.
        /// </summary>
        void startScreenUpdate(float time)
        {
            if (Guide.IsVisible)
            {
                return;
            }

            // Read here so SwitchGameMode knows whether to drop the buy entry when this screen is
            // left.
            trial = Guide.IsTrialMode;

            // This local shadows the static field, which still holds the state Update read.
            GamePadState currentGamePadState = GamePad.GetState(PlayerIndex.One);

            if (currentGamePadState.Buttons.Start == ButtonState.Pressed)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == PlayerIndex.One)
                    {
                        playerOne = PlayerIndex.One;
                        SwitchGameMode(EGMODE.GMODE_TORLERIO);

                        return;
                    }
                }
                //suche ob einer angemeldet ist
                if (Guide.IsVisible == false)
                {
                    // Shows the sign-in panel for one pane, not restricted to online profiles, and
                    // remembers which pad asked.
                    Guide.ShowSignIn(1, false);
                    playerOne = PlayerIndex.One;
                    startPlayerSelected = true;


                }
            }
            else if (GamePad.GetState(PlayerIndex.Two).Buttons.Start == ButtonState.Pressed)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == PlayerIndex.Two)
                    {
                        playerOne = PlayerIndex.Two;
                        SwitchGameMode(EGMODE.GMODE_TORLERIO);

                        return;
                    }
                }
                //suche ob einer angemeldet ist
                if (Guide.IsVisible == false)
                {
                    Guide.ShowSignIn(1, false);
                    playerOne = PlayerIndex.Two;
                    startPlayerSelected = true;


                }
            }
            else if (GamePad.GetState(PlayerIndex.Three).Buttons.Start == ButtonState.Pressed)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == PlayerIndex.Three)
                    {
                        playerOne = PlayerIndex.Three;
                        SwitchGameMode(EGMODE.GMODE_TORLERIO);

                        return;
                    }
                }
                //suche ob einer angemeldet ist
                if (Guide.IsVisible == false)
                {
                    Guide.ShowSignIn(1, false);
                    playerOne = PlayerIndex.Three;
                    startPlayerSelected = true;


                }
            }
            else if (GamePad.GetState(PlayerIndex.Four).Buttons.Start == ButtonState.Pressed)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == PlayerIndex.Four)
                    {
                        playerOne = PlayerIndex.Four;
                        SwitchGameMode(EGMODE.GMODE_TORLERIO);

                        return;
                    }
                }
                //suche ob einer angemeldet ist
                if (Guide.IsVisible == false)
                {
                    Guide.ShowSignIn(1, false);
                    playerOne = PlayerIndex.Four;
                    startPlayerSelected = true;


                }
            }

            // Runs every frame after a sign-in panel was opened: as soon as a gamer is signed in
            // on the chosen pad, the start screen is left.
            if (startPlayerSelected)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {

                    if (gamer.PlayerIndex == playerOne)//wenn der Spieler ausgewählt ist bitte signin stop
                    {

                        SwitchGameMode(EGMODE.GMODE_TORLERIO);

                        return;
                    }
                }
            }

            

        }

        /// <summary>
        /// Reports whether the field is clear enough to finish the level. It is true when no
        /// standing block (fired paddles excluded) has its top below y 500 in layout space, where y
        /// grows downwards. Blocks resting on the floor lie at 942, and the three above them at
        /// 815, 688 and 561, so any block left in those rows keeps the level going, while a block
        /// still falling near the top does not.
        /// </summary>
        private static Boolean checkGameEnd()
        {

            for (int i = 0; i < maxBlocks; i++)
            {
                if (Blocks[i].isThere == true && Blocks[i].isShoot == false)
                {
                    if (Blocks[i].realpos.Y > 500f)
                    {
                        return false;
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Calls addBlock() the given number of times; calls that find every column full add
        /// nothing.
        /// </summary>
        private void addBlock(int blocks)
        {
            for (int i = 0; i < blocks; i++)
            {
                addBlock();
            }
        }

        /// <summary>
        /// Draws one random block: a 1-in-20 chance (Next(20) returning 9) of a special block,
        /// otherwise one of the first four enum values, the plain colors red, green, blue and
        /// yellow.
        /// </summary>
        private Boolean addBlock()
        {
            if (random.Next(20) == 9)
            {
                return addBlock(EBlockType.EBLOCKTYPE_SPECIAL);
            }

            return addBlock((EBlockType)random.Next(4));
        }

        /// <summary>
        /// Gives Blockid a column that still has room and returns false only when all columns are
        /// full. The start column is random; from there each full column falls through with goto to
        /// the next, wrapping from the last to the first, and the walk gives up when the next case
        /// would be the start again.
        /// </summary>
        private Boolean findRandomBlockFallPosition(int Blockid)
        {
            // Cases 1 to blockRows stand for the columns; the upper bound of Next is exclusive.
            int randNumber = random.Next(1, blockRows + 1);

            // Example: starting at 5 with columns 4 and 5 full, case 5 moves on to 6, case 6 to 7,
            // and case 7 takes column 6. Starting at 3 with every column full, the walk reaches
            // case 2, sees that the start comes next and returns false.
            switch (randNumber)
            {
                case 1:

                    if (blockArray[0] < blockColumns)
                    {
                        Blocks[Blockid].column = 0;
                    }

                    else
                    {
                        if (randNumber == 2)
                        {
                            return false;
                        }
                        goto case 2;
                    }
                    break;
                case 2:

                    if (blockArray[1] < blockColumns)
                    {
                        Blocks[Blockid].column = 1;
                    }

                    else
                    {
                        if (randNumber == 3)
                        {
                            return false;
                        }
                        goto case 3;
                    }
                    break;
                case 3:

                    if (blockArray[2] < blockColumns)
                    {
                        Blocks[Blockid].column = 2;
                    }

                    else
                    {
                        if (randNumber == 4)
                        {
                            return false;
                        }
                        goto case 4;
                    }
                    break;
                case 4:

                    if (blockArray[3] < blockColumns)
                    {
                        Blocks[Blockid].column = 3;
                    }

                    else
                    {
                        if (randNumber == 5)
                        {
                            return false;
                        }
                        goto case 5;
                    }
                    break;
                case 5:

                    if (blockArray[4] < blockColumns)
                    {
                        Blocks[Blockid].column = 4;
                    }

                    else
                    {
                        if (randNumber == 6)
                        {
                            return false;
                        }
                        goto case 6;
                    }
                    break;
                case 6:

                    if (blockArray[5] < blockColumns)
                    {
                        Blocks[Blockid].column = 5;
                    }

                    else
                    {
                        if (randNumber == 7)
                        {
                            return false;
                        }
                        goto case 7;
                    }
                    break;
                case 7:

                    if (blockArray[6] < blockColumns)
                    {
                        Blocks[Blockid].column = 6;
                    }

                    else
                    {
                        if (randNumber == 1)
                        {
                            return false;
                        }
                        goto case 1;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Places one block of the given type in a free pool slot and a random column with room,
        /// counting it in blockArray and blocksCount. Returns false only when every column is full;
        /// when some column has room it returns true whether or not a free slot was found.
        /// </summary>
        private Boolean addBlock(EBlockType itype)
        {
            // check if there is still space to fall
            Boolean allColumnsFull = true;

            for (int i = 0; i < blockRows; i++)
            {
                if (blockArray[i] < blockColumns)
                {
                    allColumnsFull = false;
                    break;
                }
            }

            if (allColumnsFull == true)
            {
                return false;
            }

            // Special blocks take the highest free slot and all other blocks the lowest one.
            if (itype == EBlockType.EBLOCKTYPE_SPECIAL)
            {
                for (int i = 99; i >= 0; i--)
                {
                    if (Blocks[i].isThere == false)
                    {
                        if (findRandomBlockFallPosition(i))
                        {
                            // The counts rise here because the column has just been claimed;
                            // destroy() lowers them again.
                            blockArray[Blocks[i].column]++;
                            blocksCount++;
                            // New blocks appear at the top of their column (x = column × 128) and
                            // fall at 300 per second before gravity is added.
                            Blocks[i].init(EBlockType.EBLOCKTYPE_SPECIAL, new Vector2(Blocks[i].column * blockSize, 0f), new Vector2(0f, 300f));
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < maxBlocks; i++)
                {
                    if (Blocks[i].isThere == false)
                    {
                        if (findRandomBlockFallPosition(i))
                        {
                            blockArray[Blocks[i].column]++;
                            blocksCount++;
                            Blocks[i].init(itype, new Vector2(Blocks[i].column * blockSize, 0f), new Vector2(0f, 300f));
                            break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the level-complete screen in three stages timed by globalScreenTimer. First come
        /// five seconds of text fading in, which A skips. Then the bonus seconds are paid out at
        /// 500 points each. Once less than one second is left, A starts the next level.
        /// </summary>
        private void levelDoneScreenUpdate(float time)
        {
            globalScreenTimer += time;

            // The continue button fades in only after the bonus has been paid out.
            if (bonusTime < 1)
            {
                buttonalpha += time;
            }
            if (globalScreenTimer < 5f)
            {
                if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A) || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A))
                {
                    globalScreenTimer = 5f;
                }
            }
            else
            {
                // Pays one bonus second per tick of at least 10 ms, at most one per frame: at 60
                // frames per second, 37 seconds take 37 frames and add 18500 points. The fraction
                // below one second is never paid.
                if (bonusTime >= 1f)
                {
                    scoreDrawTimer += time;
                    if (scoreDrawTimer >= 0.01f)
                    {
                        score += 500;
                        bonusTime -= 1f;
                        scoreDrawTimer = 0f;
                    }

                    // A pays the whole remaining bonus at once: 12.8 seconds left add 12 × 500 =
                    // 6000 points and clear it.
                    if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A) || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A))
                    {
                        score += (int)bonusTime * 500;
                        bonusTime = 0f;

                    }


                }
                else
                {
                    // Here the bonus is below one second, so A raises the level, hides the
                    // continue button again and builds the next field through SwitchGameMode.
                    if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A) || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A))
                    {

                        if (bonusTime < 1)
                        {
                            level++;
                            buttonalpha = 0f;
                            SwitchGameMode(EGMODE.GMODE_GAME);
                        }
                        else
                        {
                            if (globalScreenTimer < 5f)
                            {
                                globalScreenTimer = 5f;
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Draws the results over the dimmed field, following the timeline of
        /// levelDoneScreenUpdate: headings fade in from 2 to 3 seconds, the numbers from 3 to 4,
        /// and the continue button once its own fade has begun.
        /// </summary>
        private void levelDoneScreenDraw(Color defaultSceneColor)
        {
            spriteBatch.Draw(levelCompleteTexture, levelCompleteRect, defaultSceneColor);

            // Each line group fades in over one second: at 2.5 s the headings have alpha (2.5 - 2)
            // × 255 ≈ 127.
            float textAlpha = (globalScreenTimer - 2f) * 255f;
            textAlpha = MathHelper.Clamp(textAlpha, 0, 255);
            defaultSceneColor.A = (byte)textAlpha;

            spriteBatch.DrawString(standartFont, "Time", levelDoneHLTimePos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, "Bonus", levelDoneHLBonusPos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, "Score", levelDoneHLScorePos, defaultSceneColor);

            textAlpha = (globalScreenTimer - 3f) * 255f;
            textAlpha = MathHelper.Clamp(textAlpha, 0, 255);
            defaultSceneColor.A = (byte)textAlpha;

            // Shows the remaining bonus seconds, the figure level × 25 and the current score,
            // which the update raises while the bonus is paid out.
            spriteBatch.DrawString(standartFont, ((int)bonusTime).ToString("0"), levelDoneTimePos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, "x", levelDoneXScorePos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, (level * 25).ToString(), levelDoneBonusPos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, "=", levelDoneEqualPos, defaultSceneColor);
            spriteBatch.DrawString(standartFont, score.ToString(), levelDoneScorePos, defaultSceneColor);

            float alpha = textAlpha;

            // Once the bonus is below one second, the button uses its own fade, buttonalpha × 255,
            // in place of the text alpha; it is drawn only after buttonalpha has started to grow.
            if (bonusTime < 1)
            {
                alpha = MathHelper.Clamp(buttonalpha * 255f, 0, 255);
            }

            if (buttonalpha > 0)
            {
                defaultSceneColor.A = (byte)alpha;

                // Fixed spot at (1600, 1000) in layout space, scaled without adding the border.
                recBG.Width = (int)(scalefactor * continueTexture.Width);
                recBG.Height = (int)(scalefactor * continueTexture.Height);
                recBG.Y = (int)(1000 * scalefactor);
                recBG.X = (int)(1600 * scalefactor);
                spriteBatch.Draw(continueTexture, recBG, defaultSceneColor);
            }

        }

        /// <summary>
        /// Static because CBlocks.update sets it when an exploding bomb clears the field.
        /// </summary>
        private static Boolean levelDone = false;

        /// <summary>
        /// Time since the last bonus payout tick on the level-complete screen.
        /// </summary>
        float scoreDrawTimer;
        /// <summary>
        /// Advances one frame of play. Effects, signs and the combo popup run first; then a
        /// finished level hands over to the results screen and a pause to the pause menu, and both
        /// return early. Otherwise the method runs the lose countdown, timers and bonus bar, fires
        /// paddles and bonuses from the pad, spawns drips and blocks, moves every block and
        /// resolves its first collision, and finally applies the earthquake.
        /// </summary>
        void gameUpdate(float time)
        {
            // The background flash fades even while the Guide is open, because this runs before
            // that check.
            if (backgoundZoomTime > 0)
            {
                backgoundZoomTime -= time;
                if (backgoundZoomTime < 0f)
                {
                    backgoundZoomTime = 0f;
                }
            }

            if (Guide.IsVisible)
            {
                return;
            }

            // A disconnected pad pauses the game.
            if (currentGamePadState.IsConnected == false)
            {
                pause = true;
            }

            // One of two ways a level ends; the other is checkGameEnd after a block is cleared.
            if (destroyedBlocks <= 0)
            {
                levelDone = true;
            }

            // The switch happens here, but the rest of this frame still runs.
            if (endTimer <= 0f)
            {
                SwitchGameMode(EGMODE.GMODE_GAMEOVER);
            }

            // Explosion and trail particles keep moving on the results screen and in pause,
            // because they update before those early returns.
            superShotEmitter.update(time);

            for (int i = 0; i < maxBlocks; i++)
            {
                if (explosionEmitter[i].isThere == true)
                {
                    explosionEmitter[i].update(time);
                }
            }

            // A used sign grows from 1.1 by one unit per second and is hidden on reaching 1.5,
            // about 0.4 seconds later.
            if (bombSignScale > 1f && bombSignScale < 1.5f)
            {
                bombSignScale += time;
            }

            if (shotSignScale > 1f && shotSignScale < 1.5f)
            {
                shotSignScale += time;
            }

            // A newly granted sign slides down from above the screen at 300 layout pixels per
            // second until its top meets the border; moveBonusShot keeps the fractional position
            // between frames.
            if (bonusShot == 1)
            {
                if (shotSign.Y < tilesafeTop.Height)
                {
                    moveBonusShot += time * 300f;
                    if (moveBonusShot > tilesafeTop.Height)
                    {
                        moveBonusShot = tilesafeTop.Height;
                    }
                    shotSign.Y = (int)moveBonusShot;
                }

            }
            else if (bonusShot == 2)
            {
                if (bombSign.Y < tilesafeTop.Height)
                {
                    moveBonusShot += time * 300f;
                    if (moveBonusShot > tilesafeTop.Height)
                    {
                        moveBonusShot = tilesafeTop.Height;
                    }
                    bombSign.Y = (int)moveBonusShot;
                }
            }

            // A combo popup that finishes now still adds its 10 bonus seconds, even if the level
            // has just ended.
            comboScore.update(time);

            // While the level is complete the field is frozen: no input, spawning or movement
            // below this point.
            if (levelDone == true)
            {
                gameLoopSnd.Stop();
                levelDoneScreenUpdate(time);
                return;
            }

            // P or Start only turns pause on; leaving it goes through the Resume item.
            if (currentKeyboardState.IsKeyDown(Keys.P) && previousKeyboardState.IsKeyUp(Keys.P) || currentGamePadState.IsButtonDown(Buttons.Start) && previousGamePadState.IsButtonUp(Buttons.Start))
            {
                pause = true;

            }
            float previousEndTimer;

            if (pause == true)
            {
                gameLoopSnd.Pause();


                // Keeps the pause menu's item fade running while paused.
                pauseMenu.update(time);

                if (currentKeyboardState.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down))
                {
                    pauseMenu.nextItem();
                    pongSnd.Play();
                }
                else if (currentKeyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up))
                {
                    pauseMenu.prevItem();
                    pongSnd.Play();
                }

                // The stick moves the selection only when it was exactly at rest the frame before,
                // so one push moves one item; pushing up selects the previous item.
                if (previousGamePadState.ThumbSticks.Left.Y == 0f)
                {
                    if (currentGamePadState.ThumbSticks.Left.Y > 0.0f)
                    {
                        pauseMenu.prevItem();
                        pongSnd.Play();
                    }
                    else if (currentGamePadState.ThumbSticks.Left.Y < 0.0f)
                    {
                        pauseMenu.nextItem();
                        pongSnd.Play();
                    }
                }

                // A picks the highlighted item; choosing the main menu goes through
                // SwitchGameMode, which clears pause and arms the highscore prompt.
                if (currentKeyboardState.IsKeyDown(Keys.A) && previousKeyboardState.IsKeyUp(Keys.A) || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A))
                {

                    switch ((EPauseMenuItems)(pauseMenu.selectedItem))
                    {

                        case EPauseMenuItems.EPAUSEMENUITEM_RESUME:
                            pause = false;
                            gameLoopSnd.Resume();
                            break;
                        case EPauseMenuItems.EPAUSEMENUITEM_MENU:

                            SwitchGameMode(EGMODE.GMODE_MENU);
                            break;
                    }

                    // The selection returns to Resume for the next pause.
                    pauseMenu.reset();
                }

                return;


            }
            else
            {
                // The countdown digit jumps to scale 5 on each new second and shrinks back to 1 at
                // 5 per second, in 0.8 seconds.
                if (endTimerScale > 1f)
                {
                    endTimerScale -= time * 5f;
                }

                if (endTimerScale < 1f)
                {
                    endTimerScale = 1f;
                }

                // Only an overfull field runs the lose countdown. Example: going from 7.02 to 6.99
                // drops the whole part from 7 to 6, so the countdown sound plays and the digit
                // enlarges.
                if (blocksCount > 45)
                {
                    if (levelDone == false)
                    {
                        previousEndTimer = endTimer;
                        endTimer -= time;
                        if ((int)previousEndTimer > (int)endTimer)
                        {
                            countDownSnd.Play();
                            endTimerScale = 5f;
                        }
                    }
                }
                else
                {
                    // Dropping back to 45 blocks or fewer refills the full ten seconds.
                    endTimer = endTime;
                }
            }

            // Total play time over all levels of this run; it is stored with a highscore.
            gameTime += time;
            earthShake = 0;

            bonusTime -= time;
            // The bonus bar drains by 50 per second; each match refills it by 100.
            barWidth -= time * 50;

            // drawBarWidth closes a share of the gap proportional to the frame time: with a 16 ms
            // frame and a gap of 100 it moves 100 × 0.016 × 10 = 16.
            drawBarWidth += (barWidth - drawBarWidth) * time * 10f;

            if (bonusTime < 0)
            {
                bonusTime = 0f;
            }

            //Shooting

            if (currentGamePadState.IsButtonDown(Buttons.X) && previousGamePadState.IsButtonUp(Buttons.X))
            {
                // Face buttons fire colored paddles: X blue, A green, B red, Y yellow. shootBlock
                // refuses a shot within 0.15 s of the last one.
                player.shootBlock(EBlockType.EBLOCKTYPE_BLUE);
            }

            if (currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A))
            {
                player.shootBlock(EBlockType.EBLOCKTYPE_GREEN);
            }

            if (currentGamePadState.IsButtonDown(Buttons.B) && previousGamePadState.IsButtonUp(Buttons.B))
            {
                player.shootBlock(EBlockType.EBLOCKTYPE_RED);
            }

            if (currentGamePadState.IsButtonDown(Buttons.Y) && previousGamePadState.IsButtonUp(Buttons.Y))
            {
                player.shootBlock(EBlockType.EBLOCKTYPE_YELLOW);
            }

            // Either trigger spends the held bonus.
            if (currentGamePadState.IsButtonDown(Buttons.RightTrigger) && previousGamePadState.IsButtonUp(Buttons.RightTrigger) || currentGamePadState.IsButtonDown(Buttons.LeftTrigger) && previousGamePadState.IsButtonUp(Buttons.LeftTrigger))
            {
                if (bonusShot == 1)
                {
                    // The super shot costs 900 of the bar, and the bonus is cleared only if a free
                    // slot let it fire.
                    if (player.shootBlock(EBlockType.EBLOCKTYPE_SHOT))
                    {
                        barWidth -= 900f;
                        bonusShot = 0;
                        shotSignScale = 1.1f;
                    }
                }
                else if (bonusShot == 2)
                {
                    // A bomb falls into a random column like any block and costs 400. The bomb
                    // bonus stays while at least 400 is left, so a bar at 850 pays for two bombs:
                    // 850 → 450 keeps it, and 450 → 50 clears it.
                    if (addBlock(EBlockType.EBLOCKTYPE_BOMB))
                    {
                        barWidth -= 400f;
                    }

                    if (barWidth < 400f)
                    {
                        bonusShot = 0;
                        bombSignScale = 1.1f;
                    }

                }
            }


            //drop particles
            emitDropTimer += time;

            // Ambient drips are released one at a time at random intervals of 0.5 to 5 seconds.
            if (emitDropTimer >= emitDropSpeed)
            {
                emitDropSpeed = random.Next(500, 5000) / 1000.0f;
                emitDropTimer = 0;
                dropEmitter.emitt();
            }

            dropEmitter.update(time);
            player.update(time);

            comboTime += time;

            // emitt blocks/crash blocks

            emittBlock += time;
            // emittSpeed starts at 0, so the first frame already spawns a block; each spawn draws
            // the next wait from the level's range.
            if (emittBlock > emittSpeed)
            {
                emittBlock = 0f;
                emittSpeed = random.Next(minEmittSpeed, maxEmittSpeed) / 1000.0f;
                addBlock();
            }

            // Each slot is moved and then checked against all others; only the first overlapping
            // block checkCollision finds is handled this frame.
            for (int i = 0; i < maxBlocks; i++)
            {
                Blocks[i].update(time);
                if (Blocks[i].isThere == true)
                {
                    CBlocks coll = Blocks[i].checkCollision();
                    if (coll != null)
                    {
                        // one blocks is a shooted one
                        if (coll.isShoot == true || Blocks[i].isShoot == true)
                        {
                            // shotBlock is the shot paddle and hitBlock the block it hit.
                            CBlocks shotBlock, hitBlock;

                            if (coll.isShoot == true)
                            {
                                shotBlock = coll;
                                hitBlock = Blocks[i];
                            }
                            else
                            {
                                shotBlock = Blocks[i];
                                hitBlock = coll;
                            }

                            // Same color: paddle and block both go; only the block scores its 10
                            // points, and the bonus bar gains 100.
                            if (Blocks[i].type == coll.type)
                            {
                                shotBlock.destroy();
                                hitBlock.destroy();

                                hitSnd.Play();

                                float previousBarWidth = barWidth;

                                barWidth += 100f;

                                // Crossing 400 grants the bomb and crossing 900 the super shot.
                                // One match adds only 100, so it crosses at most one threshold,
                                // and a bonus already held is not granted again.
                                if (previousBarWidth < 400f && barWidth >= 400f)
                                {
                                    if (bonusShot != 2)
                                    {
                                        bonusShot = 2;
                                        bombSignScale = 1;

                                        // The sign is placed just above the screen so that the
                                        // slide-in in the upper part of gameUpdate brings it down.
                                        moveBonusShot = bombSign.Y = (int)((-bombSignMoveTexture.Height + tilesafeTopReal.Height) * scalefactor);
                                        pongSnd.Play();
                                    }
                                }
                                else if (previousBarWidth < 900f && barWidth >= 900f)
                                {
                                    if (bonusShot != 1)
                                    {
                                        bonusShot = 1;
                                        shotSignScale = 1;
                                        // The super shot replaces the bomb, so the bomb sign
                                        // starts fading out.
                                        bombSignScale = 1.1f;
                                        moveBonusShot = shotSign.Y = (int)((-shotSignMoveTexture.Height + tilesafeTopReal.Height) * scalefactor);
                                        pongSnd.Play();
                                    }
                                }

                                // Five matches within a two-second window make a combo. A match
                                // after a gap of more than 2 s restarts the count with itself.
                                comboBlocks++;

                                if (comboTime > 2.0f)
                                {
                                    comboBlocks = 1;
                                    comboTime = 0.0f;

                                }
                                else
                                {
                                    if (comboBlocks >= 5)
                                    {
                                        comboBlocks = 0;
                                        comboTime = 0.0f;
                                        comboSnd.Play();

                                        comboScore.init(new Vector2(hitBlock.realpos.X + blockTextures[(int)EBlockType.EBLOCKTYPE_BLUE].Width / 2, hitBlock.realpos.Y + blockTextures[(int)EBlockType.EBLOCKTYPE_BLUE].Height / 2), comboSignTexture);

                                    }
                                }

                                // The cleared block may have been the last one low on the field.
                                if (checkGameEnd())
                                {
                                    levelDone = true;
                                }

                            }
                            else if (hitBlock.type == EBlockType.EBLOCKTYPE_BOMB)
                            {
                                // A paddle that hits a bomb sets its timer to the end, so the bomb
                                // explodes on its next update; the paddle keeps flying.
                                hitBlock.detonate();

                                if (checkGameEnd())
                                {
                                    levelDone = true;
                                }

                            }
                            else if (hitBlock.type == EBlockType.EBLOCKTYPE_SPECIAL)
                            {
                                // Hitting a special block clears every block of its current color;
                                // a normal paddle is used up, while the super shot flies on.
                                hitBlock.destroy();
                                if (shotBlock.type != EBlockType.EBLOCKTYPE_SHOT)
                                {
                                    shotBlock.destroy();
                                }

                                if (checkGameEnd())
                                {
                                    levelDone = true;
                                }
                            }
                            else if (shotBlock.type == EBlockType.EBLOCKTYPE_SHOT)
                            {
                                // ice wall
                                if ((hitBlock.realpos.Y + paddleSizeHeight / 2) > shotBlock.realpos.Y)
                                {
                                    // The super shot clears any block whose top is below, or less
                                    // than 50 above, its own top (50 is half the paddle height by
                                    // integer division), and it shakes the world while touching.
                                    hitBlock.destroy();
                                }

                                earthShake = 1;

                                if (checkGameEnd())
                                {
                                    levelDone = true;
                                }

                            }
                            else
                            {
                                // Wrong color: the paddle breaks, the combo resets and one extra
                                // block falls as a penalty.
                                comboBlocks = 0;
                                comboTime = 0.0f;

                                shotBlock.destroy();
                                wrongSnd.Play();
                                addBlock();
                            }
                        }
                        else
                        {
                            // collide with other blocks           
                            if (Blocks[i].realpos.Y < coll.realpos.Y)
                            {
                                // Two blocks that are not paddles: the upper one is placed on top
                                // of the lower one.
                                Blocks[i].setBlockAtopOf(coll);
                            }
                            else
                            {
                                coll.setBlockAtopOf(Blocks[i]);
                            }
                        }
                    }
                }
            }

            // Earth Shake
            if (earthShake == 1)
            {
                // Starts the quake sound only when it is not already playing, so contact over
                // several frames does not restart it.
                if (shakeSnd.State != SoundState.Playing)
                {
                    shakeSnd.Play();
                }

                // The world moves at 200 layout pixels per second and turns around once it passes
                // ±5; at 16 ms per frame a step is (int)3.2 = 3 pixels, so it swings about 6
                // pixels either way.
                if (shakeDirection == 1)
                {
                    recWorld.Y += (int)(200f * time);
                }
                else
                {
                    recWorld.Y -= (int)(200f * time);
                }

                if (recWorld.Y > 5 || recWorld.Y < -5)
                {
                    shakeDirection = 1 - shakeDirection;
                }

            }
            else
            {
                // Without contact the world snaps back to rest.
                recWorld.Y = 0;
            }

            // Clamped last, so the costs and drain above may take it below 0 within the frame.
            barWidth = MathHelper.Clamp(barWidth, 0f, 1041f);

        }

        /// <summary>
        /// Slide position of whichever bonus sign is moving in; only one bonus is held at a time.
        /// </summary>
        float moveBonusShot = 0;


        /// <summary>
        /// First splash screen: moves on to GMODE_IXMETIX after five seconds or on A or Enter.
        /// </summary>
        void torlerioUpdate(float time)
        {
            if (Guide.IsVisible)
            {
                return;
            }

            globalScreenTimer += time;
            
            if (globalScreenTimer >= 5f || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A) || currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
            {
                SwitchGameMode(EGMODE.GMODE_IXMETIX);
            }
        }
        /// <summary>
        /// Second splash screen, left the same way for the menu.
        /// </summary>
        void ixmeTixUpdate(float time)
        {
            if (Guide.IsVisible)
            {
                return;
            }

            globalScreenTimer += time;

            if (globalScreenTimer >= 5f || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A) || currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
            {
                SwitchGameMode(EGMODE.GMODE_MENU);
            }
        }

        /// <summary>
        /// Waits for A or Enter and returns to the menu, which then runs the highscore check.
        /// </summary>
        void gameOverUpdate(float time)
        {
            if (Guide.IsVisible)
            {
                return;
            }


            if (currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A) || currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
            {
                SwitchGameMode(EGMODE.GMODE_MENU);
            }

        }

        //highscores
        

        private void fillInitialHighscore()
        {
            // Ten placeholder rows with scores 109 down to 100, level 1 and 60 seconds, so the
            // table is never empty before a file is loaded.
            Highscore.addPoints("TorleRio", 109, 60.0f, 1);
            Highscore.addPoints("presents:", 108, 60.0f, 1);
            Highscore.addPoints("IceCrush ", 107, 60.0f, 1);
            Highscore.addPoints("10.000 B.C.", 106, 60.0f, 1);
            Highscore.addPoints("----------", 105, 60.0f, 1);
            Highscore.addPoints("GFX:", 104, 60.0f, 1);
            Highscore.addPoints("pixelfrost", 103, 60.0f, 1);
            Highscore.addPoints("----------", 102, 60.0f, 1);
            Highscore.addPoints("Code:", 101, 60.0f, 1);
            Highscore.addPoints("Jo Coder", 100, 60.0f, 1);

        }

        /// <summary>
        /// Storage selector callback; the returned device enables loading and saving in menuUpdate.
        /// </summary>
        public void StorageDevice(IAsyncResult result)
        {

            storagedevice = Guide.EndShowStorageDeviceSelector(result);

        }
        /// <summary>
        /// Closes the asynchronous message box shown when the marketplace cannot be opened.
        /// </summary>
        public void ErrorMarketplace(IAsyncResult result)
        {

            Guide.EndShowMessageBox(result);

        }

        /// <summary>
        /// Writes the highscore table to the file whose path was set when the table was loaded.
        /// Without a device, or with a disconnected one, nothing is written. Any failure while
        /// writing is swallowed; if no load has set filename, File.Create throws and the catch
        /// handles it the same way.
        /// </summary>
        public void saveHighscoreToDisk()
        {
            // no device ? exit here
            if (storagedevice == null)
            {
                return;
            }

            if (storagedevice.IsConnected)
            {


                try
                {
                    // The container commits what is written to it when it is disposed.
                    container = storagedevice.OpenContainer("IceCrushHighscore");
                    FileStream fileStream = File.Create(filename);

                    BinaryWriter binWriter = new BinaryWriter(fileStream);
                    // Record layout: name, score, time and level, written in the order menuUpdate
                    // reads them.
                    for (int i = 0; i < 10; i++)
                    {


                        // Rows without a name are left out, so the file may hold fewer than ten
                        // records.
                        if (Highscore.score[i].name != null)
                        {

                            binWriter.Write(Highscore.score[i].name);
                            binWriter.Write(Highscore.score[i].score);
                            binWriter.Write(Highscore.score[i].time);
                            binWriter.Write(Highscore.score[i].level);
                        }
                    }

                    binWriter.Close();

                }
                catch
                {

                }
                // Disposed also after a failed write, as loading does.
                container?.Dispose();
            }
        }

        /// <summary>
        /// Runs the main menu together with the storage and highscore bookkeeping tied to it.
        /// Storage selection, loading and the highscore prompt run even while the Guide is shown;
        /// navigation, selection and buying wait until it is closed. A chosen entry makes the menu
        /// fade out, and the mode switch happens once that has finished.
        /// </summary>
        void menuUpdate(float time)
        {
            // The storage selector is requested once; if the call throws, storageDisplay stays
            // false and the next frame tries again.
            if (storageDisplay == false)
            {
                if (Guide.IsVisible == false)
                {
                    try
                    {
                        Guide.BeginShowStorageDeviceSelector(StorageDevicecallBack, null);
                        storageDisplay = true;
                    }
                    catch
                    {
                        //device not found!
                    }
                }


            }
            // load highscore if there is one
            if (storagedevice != null)
            {
                // The file is read only once; HighscoreLoaded is set even after a failed read, so
                // the placeholders then stay.
                if (HighscoreLoaded == false)
                {
                    if (storagedevice.IsConnected)
                    {
                        try
                        {

                            container = storagedevice.OpenContainer("IceCrushHighscore");
                            filename = Path.Combine(container.Path, "highscore.sav");
                            // The using closes the file also when a short file throws, so saving can
                            // replace it later.
                            using FileStream readFile = File.OpenRead(filename);
                            BinaryReader binReader = new BinaryReader(readFile);
                            // Reads ten records in the order saveHighscoreToDisk writes them. A
                            // file with fewer records overwrites the first slots and then throws
                            // at the first missing one, and the catch keeps what was read.
                            for (int i = 0; i < 10; i++)
                            {

                                Highscore.score[i].name = binReader.ReadString();
                                Highscore.score[i].score = binReader.ReadUInt32();
                                Highscore.score[i].time = binReader.ReadString();
                                Highscore.score[i].level = binReader.ReadUInt32();
                            }
                            binReader.Close();
                            readFile.Close();
                        }
                        catch
                        {
                        }
                        // Saving opens its own container.
                        container?.Dispose();
                    }

                    HighscoreLoaded = true;
                }
            }
            // save highscore

            if (saveHighscore == true)
            {
                // With no device chosen the check stays pending; with a device but no finished
                // load it is settled without recording.
                if (storagedevice != null)
                {
                    if (HighscoreLoaded)
                    {
                        // A qualifying score opens the name prompt for playerOne, prefilled with
                        // defaultName. Once the callback has set playerName, the entry is added
                        // and written, and savescore stops further prompts.
                        if (Highscore.isHighscore((uint)score))
                        {
                            if (Guide.IsVisible == false && savescore == false)
                            {
                                Guide.BeginShowKeyboardInput(playerOne, "Highscore", "Enter Your Name", defaultName, KeyinputcallBack, null);
                            }

                            if (playerName != null && savescore == false)
                            {
                                Highscore.addPoints(playerName, (uint)score, gameTime, (uint)level);
                                defaultName = playerName;

                                saveHighscoreToDisk();

                                savescore = true;
                            }
                        }
                        else
                        {
                            // A score that does not qualify settles the check without a prompt.
                            savescore = true;
                        }

                    }
                    else
                    {
                        savescore = true;
                    }
                }
            }
            // Everything below needs the Guide closed.
            if (Guide.IsVisible)
            {
                return;
            }

            // A purchase made during this session removes the buy entry.
            if (trial == true)
            {
                if (Guide.IsTrialMode == false)
                {
                    menu.removeLastEntry();
                    trial = false;
                }
            }

            // visible becomes false only after a chosen entry has faded out completely, so the
            // mode switch waits for the animation.
            if (menu.visible == false)
            {
                SwitchGameMode(switchedGameMode);
            }

            // Back or Escape quits; Escape is read from the default keyboard, not playerOne's.
            if ((currentGamePadState.Buttons.Back == ButtonState.Pressed) || (Keyboard.GetState().IsKeyDown(Keys.Escape)))
            {
                // exit game here


                this.Exit();

            }

            if (currentKeyboardState.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down))
            {
                menu.nextItem();
                pongSnd.Play();
            }
            else if (currentKeyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up))
            {
                menu.prevItem();
                pongSnd.Play();
            }

            // Same rest-then-push stick rule as in the pause menu.
            if (previousGamePadState.ThumbSticks.Left.Y == 0f)
            {
                if (currentGamePadState.ThumbSticks.Left.Y > 0.0f)
                {
                    menu.prevItem();
                    pongSnd.Play();
                }
                else if (currentGamePadState.ThumbSticks.Left.Y < 0.0f)
                {
                    menu.nextItem();
                    pongSnd.Play();
                }
            }


            // && binds tighter than ||, so Enter selects at any time, while A selects only once
            // every item has fully appeared.
            if (currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) || currentGamePadState.IsButtonDown(Buttons.A) && previousGamePadState.IsButtonUp(Buttons.A) && menu.fullOpaqueness == true)
            {
                switch ((EMenuItems)(menu.selectedItem))
                {

                    case EMenuItems.EMENUITEM_STARTGAME:
                        // Each choice only starts the fade-out; the switch happens on a later
                        // frame through the menu.visible check above.
                        switchedGameMode = EGMODE.GMODE_GAME;
                        menu.disappear();
                        break;
                    case EMenuItems.EMENUITEM_HIGHSCORE:

                        switchedGameMode = EGMODE.GMODE_HIGHSCORE;
                        menu.disappear();

                        break;
                    case EMenuItems.EMENUITEM_HOWTOPLAY:
                        switchedGameMode = EGMODE.GMODE_HOWTOPLAY;
                        menu.disappear();

                        break;
                    case EMenuItems.EMENUITEM_BUY:
                        {
                            // Opens the marketplace for the first gamer signed in online, but only
                            // if that gamer is on playerOne's pad; any other case shows an error
                            // box.
                            Boolean buyFlag = false;
                            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                            {
                                if (gamer.IsSignedInToLive == true)
                                {
                                    if (gamer.PlayerIndex != playerOne)//wenn der Spieler ausgewählt ist bitte gehe weiter
                                    {
                                        break;
                                    }

                                    Guide.ShowMarketplace(gamer.PlayerIndex);
                                    buyFlag = true;

                                    break;
                                }
                            }

                            if (buyFlag == false)
                            {
                                string[] buttons = new string[1];
                                buttons[0] = "OK";

                                Guide.BeginShowMessageBox(
                                    "error entering marketplace",
                                    "couldn´t get acces to marketplace\n\nprobably your current profile have not enough permissions or you're not signed in.\n\nMaybe the gamepad you are playing with is not logged in with a live account. Please fix it and try again.",
                                    buttons,
                                    0,
                                    MessageBoxIcon.Alert,
                                    ErrorMarketplacecallBack,
                                    null);
                            }

                            // Resetting restarts the menu's fade-in with the first entry selected.
                            menu.reset();

                            break;
                        }


                }


            }

            // The menu animation waits until the cross-fade from the previous screen has finished.
            if (defaultSceneColorFadeOut.A == 0)
            {
                menu.update(time);
            }

            // In trial mode, Y opens the same purchase flow from any menu entry.
            if (Guide.IsTrialMode == true)
            {
                Boolean buyFlag = false;

                if (currentGamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    if (previousGamePadState.Buttons.Y == ButtonState.Released)
                    {


                        foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                        {
                            if (gamer.IsSignedInToLive == true)
                            {
                                if (gamer.PlayerIndex != playerOne)//wenn der Spieler ausgewählt ist bitte gehe weiter
                                {
                                    break;
                                }

                                Guide.ShowMarketplace(gamer.PlayerIndex);
                                buyFlag = true;

                                break;
                            }
                        }

                        if (buyFlag == false)
                        {
                            string[] buttons = new string[1];
                            buttons[0] = "OK";

                            Guide.BeginShowMessageBox(
                                "error entering marketplace",
                                "couldn´t get acces to marketplace\n\nprobably your current profile have not enough permissions or you're not signed in.\n\nMaybe the gamepad you are playing with is not logged in with a live account. Please fix it and try again.",
                                buttons,
                                0,
                                MessageBoxIcon.Alert,
                                ErrorMarketplacecallBack,
                                null);
                        }
                    }


                }
            }
        }





        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {


            // Elapsed time in seconds, taken from the millisecond part of the frame time.
            float time = gameTime.ElapsedGameTime.Milliseconds / 1000.0f;
            // Only playerOne's pad and keyboard are read from here on.
            currentGamePadState = GamePad.GetState(playerOne);
            currentKeyboardState = Keyboard.GetState(playerOne);

            // The cross-fade loses half a unit of alpha per millisecond: a 16 ms frame removes 8,
            // so 255 reaches 0 in about 510 ms.
            double interpolation = gameTime.ElapsedGameTime.Milliseconds / 2f;
            double alpha = defaultSceneColorFadeOut.A;
            alpha -= interpolation;
            if (alpha >= 255f)
            {
                defaultSceneColorFadeOut.A = 255;
            }
            else if (alpha <= 0)
            {
                defaultSceneColorFadeOut.A = 0;
            }
            else
            {
                defaultSceneColorFadeOut.A = (byte)alpha;
            }

            // Exactly one screen updates per frame, chosen by GameMode; a mode switched inside it
            // is updated from the next frame on.
            switch (GameMode)
            {
                case EGMODE.GMODE_START:
                    startScreenUpdate(time);
                    break;
                case EGMODE.GMODE_MENU:
                    menuUpdate(time);
                    break;
                case EGMODE.GMODE_TORLERIO:
                    torlerioUpdate(time);
                    break;
                case EGMODE.GMODE_IXMETIX:
                    ixmeTixUpdate(time);
                    break;
                case EGMODE.GMODE_GAMEOVER:
                    gameOverUpdate(time);
                    break;
                case EGMODE.GMODE_HOWTOPLAY:
                    howToPlayUpdate(time);
                    break;
                case EGMODE.GMODE_GAME:
                    gameUpdate(time);
                    break;
                case EGMODE.GMODE_HIGHSCORE:
                    HighscoreUpdate(time);
                    break;
            }

            // Stored after the mode update so the next frame can detect fresh presses.
            previousGamePadState = currentGamePadState;
            previousKeyboardState = currentKeyboardState;

            base.Update(gameTime);
        }



        /// <summary>
        /// Draws the current screen at full color, then the screen left last on top with the fading
        /// alpha, so the old one dissolves into the new.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {

            switch (GameMode)
            {
                case EGMODE.GMODE_START:
                    GraphicsDevice.Clear(Color.White);
                    startScreenDraw(Color.White);
                    break;
                case EGMODE.GMODE_MENU:
                    GraphicsDevice.Clear(Color.Black);
                    menuDraw(Color.White);
                    break;
                case EGMODE.GMODE_TORLERIO:
                    GraphicsDevice.Clear(Color.White);
                    torlerioDraw(Color.White);
                    break;
                case EGMODE.GMODE_IXMETIX:
                    GraphicsDevice.Clear(Color.White);
                    ixmeTixDraw(Color.White);
                    break;
                case EGMODE.GMODE_GAMEOVER:
                    GraphicsDevice.Clear(Color.Black);
                    gameOverDraw(Color.White);
                    break;
                case EGMODE.GMODE_HOWTOPLAY:
                    GraphicsDevice.Clear(Color.Black);
                    howToPlayDraw(Color.White);
                    break;
                case EGMODE.GMODE_GAME:
                    GraphicsDevice.Clear(Color.Black);
                    gameDraw(Color.White);
                    break;

                case EGMODE.GMODE_HIGHSCORE:
                    GraphicsDevice.Clear(Color.Black);
                    HighscoreDraw(Color.White);
                    break;
            }
            if (defaultSceneColorFadeOut.A > 0)
            {

                switch (lastGameMode)
                {
                    case EGMODE.GMODE_START:
                        startScreenDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_MENU:
                        menuDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_TORLERIO:
                        torlerioDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_IXMETIX:
                        ixmeTixDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_GAMEOVER:
                        gameOverDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_HOWTOPLAY:
                        howToPlayDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_GAME:
                        gameDraw(defaultSceneColorFadeOut);
                        break;
                    case EGMODE.GMODE_HIGHSCORE:
                        HighscoreDraw(defaultSceneColorFadeOut);
                        break;
                }
            }

            base.Draw(gameTime);
        }


        //draw
        private void torlerioDraw(Color defaultSceneColor)
        {
            // Draws one full-screen image at the top-left inside the borders, tinted by the given
            // color so the same method serves the cross-fade.
            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * BGTorleRioScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGTorleRioScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGTorleRioScreenTexture, recBG, defaultSceneColor);
            spriteBatch.End();
        }

        /// <summary>
        /// Same single-image drawing for the second splash screen.
        /// </summary>
        private void ixmeTixDraw(Color defaultSceneColor)
        {
            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * BGIxmeTixScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGIxmeTixScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGIxmeTixScreenTexture, recBG, defaultSceneColor);
            spriteBatch.End();
        }


        /// <summary>
        /// Draws the game-over image, the final score centered on the image's width and the
        /// continue prompt.
        /// </summary>
        private void gameOverDraw(Color defaultSceneColor)
        {
            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * BGGameOverScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGGameOverScreenTexture.Height);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGGameOverScreenTexture, recBG, defaultSceneColor);

            // Centers the text: half the image width minus half the text width; only X is
            // recomputed, and Y keeps its layout value.
            gameOverScorePos.X = recBG.Width / 2 - standartFont.MeasureString("Score: " + score.ToString()).X / 2;
            spriteBatch.DrawString(standartFont, "Score: " + score.ToString(), gameOverScorePos, defaultSceneColor);

            recBG.Width = (int)(scalefactor * continueTexture.Width);
            recBG.Height = (int)(scalefactor * continueTexture.Height);
            recBG.Y = (int)(1000 * scalefactor);
            recBG.X = (int)(1600 * scalefactor);
            spriteBatch.Draw(continueTexture, recBG, defaultSceneColor);
            spriteBatch.End();
        }

        /// <summary>
        /// Same single-image drawing for the start screen.
        /// </summary>
        private void startScreenDraw(Color defaultSceneColor)
        {
            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * BGStartScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGStartScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGStartScreenTexture, recBG, defaultSceneColor);
            spriteBatch.End();
        }


        /// <summary>
        /// Draws the field in batches. A normal-blended batch holds the field, HUD and signs; an
        /// additive batch the explosions and super-shot trail; a third the countdown, results and
        /// pause overlays; and a final additive batch the background flash. The tint passed in
        /// fades everything during a cross-fade.
        /// </summary>
        private void gameDraw(Color defaultSceneColor)
        {
            // The background follows the earthquake offset; the blocks, player and HUD do not.
            recBG.X = tilesafeLeft.Width + (int)(recWorld.X * scalefactor);
            recBG.Y = tilesafeTop.Height + (int)(recWorld.Y * scalefactor);

            if (levelDone == true)
            {
                // On a completed level the field dims from full to half brightness within half a
                // second of the results screen's start.
                float brightness = 1.0f - 1.0f * globalScreenTimer;
                brightness = MathHelper.Clamp(brightness, 0.5f, 1f);
                defaultSceneColor = new Color(brightness, brightness, brightness);
            }
            else if (pause == true)
            {
                // Paused play is drawn at half brightness.
                defaultSceneColor = new Color(0.5f, 0.5f, 0.5f);
            }


            recBG.Width = (int)(scalefactor * BGGameScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGGameScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGGameScreenTexture, recBG, defaultSceneColor);

            // draw particle emitter
            dropEmitter.draw(defaultSceneColor);
            player.draw(defaultSceneColor);

            for (int i = 0; i < maxBlocks; i++)
            {
                Blocks[i].draw(defaultSceneColor);
            }

            // Covers the top border with black so the shaken background does not show in it.
            spriteBatch.Draw(blankTexture, tilesafeTop, Color.Black);

            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * topBarBackTexture.Width);
            recBG.Height = (int)(scalefactor * topBarBackTexture.Height);

            spriteBatch.Draw(topBarBackTexture, recBG, defaultSceneColor);

            recBG.Width = (int)(scalefactor * drawBarWidth);
            recBG.Height = (int)(scalefactor * barTexture.Height);

            recBG.X = (int)(7f * scalefactor) + tilesafeLeft.Width;
            recBG.Y = (int)(10f * scalefactor) + tilesafeTop.Height;

            Color drawcolor = Color.White;

            // The bar turns from white to red as it fills: at 520.5 of 1041, green and blue lose
            // 127 each, giving (255, 128, 128).
            drawcolor.G -= (byte)((drawBarWidth / 1041.0f) * 255);
            drawcolor.B -= (byte)((drawBarWidth / 1041.0f) * 255);

            // The bar's alpha is capped by the scene tint so it fades with the rest.
            if (drawcolor.A > defaultSceneColor.A)
            {
                drawcolor.A = defaultSceneColor.A;
            }

            spriteBatch.Draw(barTexture, recBG, drawcolor);


            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * topBarTexture.Width);
            recBG.Height = (int)(scalefactor * topBarTexture.Height);
            spriteBatch.Draw(topBarTexture, recBG, defaultSceneColor);

            recBG.Width = (int)(scalefactor * bottomBarTexture.Width);
            recBG.Height = (int)(scalefactor * bottomBarTexture.Height);

            // A sign is drawn while its scale is below 1.5: the sliding image while it is still
            // above the screen, then the still image, grown about its center and faded as the
            // scale rises.
            if (shotSignScale < 1.5f)
            {
                // Half of the extra size from scaling, subtracted from both coordinates to keep
                // the sign centered.
                float width = (shotSign.Width * shotSignScale - shotSign.Width) / 2.0f;
                Color signColor = defaultSceneColor;
                // Alpha is 255 - 510 × (scale - 1): 255 at scale 1, 204 at 1.1 and 0 at 1.5.
                signColor.A = (byte)(255 - 510 * (shotSignScale - 1));

                if (signColor.A > defaultSceneColor.A)
                {
                    signColor.A = defaultSceneColor.A;
                }

                if (shotSign.Y < 0)
                {
                    spriteBatch.Draw(shotSignMoveTexture, shotSign, defaultSceneColor);
                }
                else
                {
                    spriteBatch.Draw(shotSignTexture, new Vector2(shotSign.X - width, shotSign.Y - width), null, signColor, 0, Vector2.Zero, shotSignScale * scalefactor, SpriteEffects.None, 0);
                }
            }

            if (bombSignScale < 1.5f)
            {
                float width = (bombSign.Width * bombSignScale - bombSign.Width) / 2.0f;
                Color signColor = defaultSceneColor;
                signColor.A = (byte)(255 - 510 * (bombSignScale - 1));

                if (signColor.A > defaultSceneColor.A)
                {
                    signColor.A = defaultSceneColor.A;
                }

                if (bombSign.Y < 0)
                {
                    spriteBatch.Draw(bombSignMoveTexture, bombSign, defaultSceneColor);
                }
                else
                {
                    spriteBatch.Draw(bombSignTexture, new Vector2(bombSign.X - width, bombSign.Y - width), null, signColor, 0, Vector2.Zero, bombSignScale * scalefactor, SpriteEffects.None, 0);
                }
            }


            recBG.Y = (int)(993 * scalefactor) + tilesafeTop.Height;
            spriteBatch.Draw(bottomBarTexture, recBG, defaultSceneColor);

            recBG.Width = (int)(scalefactor * buttonsTexture.Width);
            recBG.Height = (int)(scalefactor * buttonsTexture.Height);

            recBG.X = (int)(1700f * scalefactor) + tilesafeLeft.Width;
            recBG.Y = (int)(900 * scalefactor) + tilesafeTop.Height;

            spriteBatch.Draw(buttonsTexture, recBG, defaultSceneColor);

            // HUD numbers use a fixed color with the scene alpha.
            Color pointcolor = new Color(91, 128, 137);
            pointcolor.A = defaultSceneColor.A;

            spriteBatch.DrawString(standartFont, ((int)bonusTime).ToString("0"), bonusTimePos, pointcolor);
            spriteBatch.DrawString(standartFont, score.ToString(), scorePos, pointcolor);
            spriteBatch.DrawString(standartFont, level.ToString(), levelPos, pointcolor);

            comboScore.draw(defaultSceneColor);

            spriteBatch.End();

            // additive particles

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            // Additive blending makes overlapping particles brighten rather than cover each other.
            for (int i = 0; i < maxBlocks; i++)
            {
                if (explosionEmitter[i].isThere == true)
                {
                    explosionEmitter[i].draw(defaultSceneColor);
                }
            }

            superShotEmitter.draw(defaultSceneColor);

            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The countdown digit shows only while the field is overfull, the same condition that
            // runs the countdown.
            if (blocksCount > 45)
            {
                Color red = Color.Red;
                red.A = defaultSceneColor.A;

                int et = (int)endTimer;
                // Offsets of half the growth from scaling, so the enlarged digit stays centered on
                // endTimePos.
                float width = (standartFont.MeasureString(et.ToString("0")).X * endTimerScale - standartFont.MeasureString(et.ToString("0")).X) / 2.0f;
                float height = (standartFont.MeasureString(et.ToString("0")).Y * endTimerScale - standartFont.MeasureString(et.ToString("0")).Y) / 2.0f;
                spriteBatch.DrawString(standartFont, et.ToString("0"), new Vector2(endTimePos.X - width, endTimePos.Y - height), red, 0f, Vector2.Zero, endTimerScale, SpriteEffects.None, 0f);
            }

            // The results and pause overlays ignore the dimming tint and draw at full color.
            if (levelDone == true)
            {
                levelDoneScreenDraw(Color.White);
            }
            if (pause == true)
            {
                spriteBatch.Draw(pauseTexture, pauseRect, Color.White);

                pauseMenu.draw(Color.White);
            }

            spriteBatch.End();

            // Background flash: the zoom image is added on top with alpha 255 × 2 × the remaining
            // time, which gives 255 at 0.5 s and 127 at 0.25 s.
            if (backgoundZoomTime > 0)
            {

                recBG.X = tilesafeLeft.Width + (int)(recWorld.X * scalefactor);
                recBG.Y = tilesafeTop.Height + (int)(recWorld.Y * scalefactor);

                recBG.Width = (int)(scalefactor * BGGameScreenZoomTexture.Width);
                recBG.Height = (int)(scalefactor * BGGameScreenZoomTexture.Height);

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                defaultSceneColor.A = (byte)(255 * (backgoundZoomTime * 2));
                spriteBatch.Draw(BGGameScreenZoomTexture, recBG, defaultSceneColor);
                spriteBatch.End();
            }


        }

        // highscore

        private void HighscoreUpdate(float time)
        {


            // B returns to the menu; nothing else is handled on this screen.
            if (currentGamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.B == ButtonState.Released)
                {
                    SwitchGameMode(EGMODE.GMODE_MENU);
                }
            }
        }

        /// <summary>
        /// Draws the table over a half-transparent background: a header row, then one row per entry
        /// from rank 1 downwards, highscoreLineDistance apart.
        /// </summary>
        private void HighscoreDraw(Color defaultSceneColor)
        {
            recBG.X = tilesafeLeft.Width + (int)(recWorld.X * scalefactor);
            recBG.Y = tilesafeTop.Height + (int)(recWorld.Y * scalefactor);

            recBG.Width = (int)(scalefactor * BGScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Color tempc = defaultSceneColor;
            // The background never goes above half alpha.
            if (tempc.A > 127)
            {
                tempc.A = 127;
            }

            spriteBatch.Draw(BGScreenTexture, recBG, tempc);

            Color weisblau = new Color(215, 232, 236);
            weisblau.A = defaultSceneColor.A;

            Color miesblau = new Color(185, 203, 206);
            miesblau.A = defaultSceneColor.A;

            spriteBatch.Draw(HighscoreBackTexture, highscoreBackRect, defaultSceneColor);

            spriteBatch.DrawString(standartFont, "#", highscoreRangPos, weisblau);
            spriteBatch.DrawString(standartFont, "name", highscoreNamePos, weisblau);
            spriteBatch.DrawString(standartFont, "score", highscoreScorePos, weisblau);
            spriteBatch.DrawString(standartFont, "level", highscoreLevelPos, weisblau);
            spriteBatch.DrawString(standartFont, "time", highscoreTimePos, weisblau);

            Vector2 recPos;

            recPos = highscoreRangPos;
            recPos.Y += highscoreFirstLine;

            spriteBatch.DrawString(standartFont, "1", recPos, miesblau);

            recPos = highscoreNamePos;
            recPos.Y += highscoreFirstLine;

            spriteBatch.DrawString(standartFont, Highscore.score[0].name, recPos, miesblau);

            recPos = highscoreScorePos;
            recPos.Y += highscoreFirstLine;

            spriteBatch.DrawString(standartFont, Highscore.score[0].score.ToString(), recPos, miesblau);

            recPos = highscoreLevelPos;
            recPos.Y += highscoreFirstLine;

            spriteBatch.DrawString(standartFont, Highscore.score[0].level.ToString(), recPos, miesblau);

            recPos = highscoreTimePos;
            recPos.Y += highscoreFirstLine;

            spriteBatch.DrawString(standartFont, Highscore.score[0].time, recPos, miesblau);

            for (int i = 1; i < Highscore.score.Length; i++)
            {
                Color drawColor;
                // Even indices use miesblau, as rank 1 does, and odd ones weisblau, so the rows
                // alternate.
                if ((i % 2) == 0)
                {
                    drawColor = miesblau;
                }
                else
                {
                    drawColor = weisblau;
                }

                recPos = highscoreRangPos;
                recPos.Y += highscoreFirstLine + highscoreLineDistance * i;

                spriteBatch.DrawString(standartFont, (i + 1).ToString(), recPos, drawColor);

                recPos = highscoreNamePos;
                recPos.Y += highscoreFirstLine + highscoreLineDistance * i;

                spriteBatch.DrawString(standartFont, Highscore.score[i].name, recPos, drawColor);

                recPos = highscoreScorePos;
                recPos.Y += highscoreFirstLine + highscoreLineDistance * i;

                spriteBatch.DrawString(standartFont, Highscore.score[i].score.ToString(), recPos, drawColor);

                recPos = highscoreLevelPos;
                recPos.Y += highscoreFirstLine + highscoreLineDistance * i;

                spriteBatch.DrawString(standartFont, Highscore.score[i].level.ToString(), recPos, drawColor);

                recPos = highscoreTimePos;
                recPos.Y += highscoreFirstLine + highscoreLineDistance * i;

                spriteBatch.DrawString(standartFont, Highscore.score[i].time, recPos, drawColor);


            }

            spriteBatch.End();

        }

        /// <summary>
        /// A turns the how-to-play pages and starts their cross-fade; B returns to the menu.
        /// </summary>
        private void howToPlayUpdate(float time)
        {
            // At three units per second the old page fades out in 1/3 s and the new one fades in
            // over the next 1/3 s.
            if (howToPlayAlpha < 2f)
            {
                howToPlayAlpha += time * 3f;
                if (howToPlayAlpha > 2f)
                {
                    howToPlayAlpha = 2f;
                }
            }

            if (currentGamePadState.Buttons.A == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.A == ButtonState.Released)
                {
                    currentHowToPlayScreenIndex++;
                    howToPlayAlpha = 0f;
                    // Five pages; after the last one, A wraps to the first.
                    if (currentHowToPlayScreenIndex > 4)
                    {
                        currentHowToPlayScreenIndex = 0;
                    }
                }
            }

            if (currentGamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.B == ButtonState.Released)
                {
                    SwitchGameMode(EGMODE.GMODE_MENU);
                }
            }
        }

        /// <summary>
        /// Draws the background at half alpha, then the page chosen by howToPlayAlpha: below 1 the
        /// previous page fading out, from 1 the current page fading in.
        /// </summary>
        private void howToPlayDraw(Color defaultSceneColor)
        {

            recBG.X = tilesafeLeft.Width + (int)(recWorld.X * scalefactor);
            recBG.Y = tilesafeTop.Height + (int)(recWorld.Y * scalefactor);

            recBG.Width = (int)(scalefactor * BGScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGScreenTexture.Height);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Color tempc = defaultSceneColor;
            if (tempc.A > 127)
            {
                tempc.A = 127;
            }

            spriteBatch.Draw(BGScreenTexture, recBG, tempc);

            if (howToPlayAlpha < 1f)
            {
                Color tempColor = defaultSceneColor;
                // At howToPlayAlpha 0.4 the previous page has alpha 255 - 102 = 153.
                tempColor.A = (byte)(howToPlayAlpha * 255f);
                tempColor.A = (byte)(255 - tempColor.A);
                // The previous page, wrapping from the first page back to the fifth.
                int texNum = currentHowToPlayScreenIndex - 1;
                if (texNum < 0)
                {
                    texNum = 4;
                }
                spriteBatch.Draw(howToPlayTextures[texNum], howToPlayRect, tempColor);
            }
            else
            {
                // At 1.5 the new page has alpha 127, capped by the scene tint.
                tempc.A = (byte)((howToPlayAlpha - 1f) * 255f);
                if (tempc.A > defaultSceneColor.A)
                {
                    tempc.A = defaultSceneColor.A;
                }

                spriteBatch.Draw(howToPlayTextures[currentHowToPlayScreenIndex], howToPlayRect, tempc);
            }



            spriteBatch.End();

        }


        /// <summary>
        /// Draws the title background and the menu items, both with the given tint so the menu
        /// takes part in the cross-fade.
        /// </summary>
        private void menuDraw(Color defaultSceneColor)
        {
            recBG.X = tilesafeLeft.Width;
            recBG.Y = tilesafeTop.Height;
            recBG.Width = (int)(scalefactor * BGMenuScreenTexture.Width);
            recBG.Height = (int)(scalefactor * BGMenuScreenTexture.Height);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(BGMenuScreenTexture, recBG, defaultSceneColor);

            menu.draw(defaultSceneColor);

            spriteBatch.End();
        }

        //drop

        public class CDropEmitter
        {
            /// <summary>
            /// Particle emitter over a fixed pool of maxDrops drops. init sets the spawn box,
            /// velocity ranges, scale range and lifetime, and emitt starts one free drop, emitting
            /// nothing when the pool is full. update and draw do nothing while isThere is false.
            /// </summary>
            private CDrop[] drops;
            private Texture2D texture;
            private float maxLifeTime;
            private Vector2 aPosition;
            private Vector2 bPosition;
            private Vector2 aVelocity;
            private Vector2 bVelocity;
            private float minScale;
            private float maxScale;
            /// <summary>
            /// False until init; a self-destructing emitter sets it back to false once no drop is
            /// alive.
            /// </summary>
            public bool isThere = false;
            /// <summary>
            /// true keeps the emitter alive with no drops; selfDestruct(true) makes it free itself
            /// instead.
            /// </summary>
            private bool neverDestroy = true;

            public void selfDestruct(bool value)
            {
                if (value == true)
                {
                    neverDestroy = false;
                }
                else
                {
                    neverDestroy = true;
                }
            }

            public void init(Texture2D tex, Vector2 apos, Vector2 bpos, Vector2 avel, Vector2 bvel)
            {
                init(tex, apos, bpos, avel, bvel, 1f, 1f, 0f);
            }
            /// <summary>
            /// Allocates a fresh drop pool on each call, so re-initialising an emitter drops its
            /// old particles. A lifetime of 0 means drops live until they hit the floor.
            /// </summary>
            public void init(Texture2D tex, Vector2 apos, Vector2 bpos, Vector2 avel, Vector2 bvel, float minscale, float maxscale, float imaxLifeTime)
            {
                drops = new CDrop[maxDrops];

                for (int i = 0; i < maxDrops; i++)
                {
                    drops[i] = new CDrop();
                }

                maxLifeTime = imaxLifeTime;

                texture = tex;
                aPosition = apos;
                bPosition = bpos;
                aVelocity = avel;
                bVelocity = bvel;
                minScale = minscale;
                maxScale = maxscale;
                isThere = true;

            }

            /// <summary>
            /// Starts one drop at the given point; super shots use this to leave a trail at their
            /// position.
            /// </summary>
            public void emitt(Vector2 pos)
            {
                if (isThere == false)
                {
                    return;
                }

                for (int i = 0; i < maxDrops; i++)
                {
                    if (drops[i].isThere == false)
                    {
                        // Random.Next excludes its upper bound and returns the lower one when both
                        // are equal, so a scale range of 1 to 1 always gives 1000 / 1000 = 1;
                        // velocity ranges are truncated to whole numbers.
                        drops[i].init(texture, pos, new Vector2(random.Next((int)aVelocity.X, (int)bVelocity.X), random.Next((int)aVelocity.Y, (int)bVelocity.Y)), random.Next((int)(minScale * 1000f), (int)(maxScale * 1000f)) / 1000.0f, maxLifeTime);
                        return;
                    }
                }

            }

            /// <summary>
            /// Starts one drop at a random point in the box between aPosition and bPosition.
            /// </summary>
            public void emitt()
            {
                if (isThere == false)
                {
                    return;
                }

                for (int i = 0; i < maxDrops; i++)
                {
                    if (drops[i].isThere == false)
                    {
                        drops[i].init(texture, new Vector2(random.Next((int)aPosition.X, (int)bPosition.X), random.Next((int)aPosition.Y, (int)bPosition.Y)),
                        new Vector2(random.Next((int)aVelocity.X, (int)bVelocity.X), random.Next((int)aVelocity.Y, (int)bVelocity.Y)), random.Next((int)(minScale * 1000f), (int)(maxScale * 1000f)) / 1000.0f, maxLifeTime);
                        return;
                    }
                }

            }



            /// <summary>
            /// A self-destructing emitter first counts as gone and comes back to life only if some
            /// drop was alive at the start of this update.
            /// </summary>
            public void update(float time)
            {
                if (isThere == false)
                {
                    return;
                }

                if (neverDestroy == false)
                {
                    isThere = false;
                }

                for (int i = 0; i < maxDrops; i++)
                {
                    if (drops[i].isThere == true)
                    {
                        isThere = true;
                        drops[i].update(time);
                    }
                }


            }

            public void draw(Color defaultSceneColor)
            {
                if (isThere == false)
                {
                    return;
                }

                for (int i = 0; i < maxDrops; i++)
                {
                    if (drops[i].isThere == true)
                    {
                        drops[i].draw(defaultSceneColor);
                    }
                }
            }

        }

        /// <summary>
        /// One particle. pos is the scaled screen rectangle derived from realPos in layout space,
        /// and maxLifeTime selects the motion: with a lifetime the drop moves in a straight line
        /// and fades out, with 0 it accelerates and dies at the floor.
        /// </summary>
        public class CDrop
        {
            private Rectangle pos;
            private Vector2 realPos;
            private Vector2 velocity;
            private Texture2D texture;
            private float maxLifeTime;

            public bool isThere;

            private float scale;
            private float lifeTime;

            public CDrop()
            {
                isThere = false;
            }

            public void init(Texture2D tex, Vector2 ipos, Vector2 vel)
            {
                init(tex, ipos, vel, 1.0f, 0f);
            }
            public void init(Texture2D tex, Vector2 ipos, Vector2 vel, float iscale, float imaxLifeTime)
            {

                texture = tex;
                realPos = ipos;
                velocity = vel;
                isThere = true;
                scale = iscale;
                lifeTime = 0.0f;
                maxLifeTime = imaxLifeTime;

                // Same layout-to-screen mapping as for blocks: add the unscaled borders, then
                // scale.
                pos.X = tilesafeLeftReal.Width + (int)realPos.X;
                pos.Y = tilesafeTopReal.Height + (int)realPos.Y;

                pos.X = (int)(pos.X * scalefactor);
                pos.Y = (int)(pos.Y * scalefactor);

                pos.Width = (int)(texture.Width * scalefactor * scale);
                pos.Height = (int)(texture.Height * scalefactor * scale);

                // Shifts the first rectangle by half the size change from scale; update later
                // recomputes X and Y without this shift.
                float offset = (pos.Width * scale - pos.Width) / 2.0f;

                pos.X += (int)offset;
                pos.Y += (int)offset;
            }

            /// <summary>
            /// Ages the drop and moves it; returns false on the frame it dies.
            /// </summary>
            public Boolean update(float time)
            {
                lifeTime += time;

                if (maxLifeTime > 0f)
                {
                    if (lifeTime > maxLifeTime)
                    {
                        isThere = false;
                        return false;
                    }
                }



                if (maxLifeTime > 0f)
                {
                    realPos += velocity * time;
                }
                else
                {
                    // Without a lifetime the step grows with age, so drips speed up: after 0.5 s,
                    // a drop with speed 600 moves at 300 per second.
                    realPos += velocity * lifeTime * time;

                    // Drips end at y 1070 with a splash sound.
                    if (realPos.Y >= 1070f)
                    {
                        blubSnd.Play();
                        isThere = false;
                        return false;
                    }
                }

                pos.X = tilesafeLeftReal.Width + (int)realPos.X;
                pos.Y = tilesafeTopReal.Height + (int)realPos.Y;

                pos.X = (int)(pos.X * scalefactor);
                pos.Y = (int)(pos.Y * scalefactor);

                return true;
            }

            public void draw(Color defaultSceneColor)
            {
                if (maxLifeTime > 0f)
                {
                    // Fades linearly with age: halfway through its life a drop at alpha 255 draws
                    // at 255 - 127 = 128.
                    defaultSceneColor.A -= (byte)(defaultSceneColor.A * (lifeTime / maxLifeTime));
                }
                spriteBatch.Draw(texture, pos, defaultSceneColor);
            }
        }

        /// <summary>
        /// The first four values are the plain colors: addBlock draws them with Next(4) and special
        /// blocks cycle through them with % 4, so their order and position must stay.
        /// EBLOCKTYPE_END sizes the texture table.
        /// </summary>
        public enum EBlockType
        {
            EBLOCKTYPE_RED = 0,
            EBLOCKTYPE_GREEN,
            EBLOCKTYPE_BLUE,
            EBLOCKTYPE_YELLOW,
            EBLOCKTYPE_SPECIAL,
            EBLOCKTYPE_SHOT,
            EBLOCKTYPE_SHOTRED,
            EBLOCKTYPE_SHOTGREEN,
            EBLOCKTYPE_SHOTBLUE,
            EBLOCKTYPE_SHOTYELLOW,
            EBLOCKTYPE_BOMB,
            EBLOCKTYPE_END
        };


        /// <summary>
        /// A block, bomb, special block or fired paddle in the shared pool. realpos is in layout
        /// space, and pos is the scaled screen rectangle used for collisions and drawing. update
        /// moves the block with gravity, runs the bomb and special timers and keeps it above the
        /// floor, and destroy frees the slot, scores and updates the column counts.
        /// </summary>
        public class CBlocks
        {

            /// <summary>
            /// Seconds before a bomb explodes and before a special block settles into a plain
            /// color.
            /// </summary>
            private const float bombtimer = 5f;
            private const float specialtimer = 16f;

            private Rectangle pos;
            public Vector2 realpos;
            public Vector2 velocity;
            public Vector2 initVelocity;
            /// <summary>
            /// Freezes movement and timers while true; only stopMove sets it, and init clears it.
            /// </summary>
            private Boolean bstopMove;
            public Boolean isThere;
            public Boolean isExploded;
            public EBlockType type;
            public Boolean isShoot;

            /// <summary>
            /// Landing bump: 1 lifts the block by 10 units, 2 puts it back, then it returns to 0;
            /// gravity is paused during the bump.
            /// </summary>
            public int shake;
            /// <summary>
            /// Column index from findRandomBlockFallPosition; destroy lowers blockArray at this
            /// index.
            /// </summary>
            public int column;

            /// <summary>
            /// Seconds counted up by bombs and special blocks; a bomb explodes when this reaches
            /// bombtimer.
            /// </summary>
            private float bombtime;

            /// <summary>
            /// Random offset of 0 to 2, so special blocks do not all start their color cycle at
            /// red.
            /// </summary>
            private int randomSpecialStart;
            /// <summary>
            /// Color a special block currently shows, which is the color it clears or turns into.
            /// </summary>
            public EBlockType bombtype;
            /// <summary>
            /// Pop animation after a special block changes color, running from 1 down to 0 at 2 per
            /// second.
            /// </summary>
            private float notifySwitched;

            public CBlocks()
            {
                isThere = false;
            }

            /// <summary>
            /// Sets a bomb's time to the end so its next update explodes it; other types ignore the
            /// call.
            /// </summary>
            public void detonate()
            {
                if (type == EBlockType.EBLOCKTYPE_BOMB)
                {
                    bombtime = bombtimer;
                }
            }

            public void init(EBlockType typ, Vector2 vec, Vector2 vel)
            {
                init(typ, vec, vel, false);
            }

            /// <summary>
            /// Resets every field so the slot can be reused: fired paddles and the super shot get
            /// the paddle size (133x101), everything else the 128 block size. velocity and
            /// initVelocity both take vel; initVelocity is the speed a block returns to after
            /// landing on another.
            /// </summary>
            public void init(EBlockType typ, Vector2 vec, Vector2 vel, Boolean isShoot)
            {
                type = typ;
                shake = 0;
                isExploded = false;

                this.isShoot = isShoot;
                bstopMove = false;
                isThere = true;
                realpos.X = vec.X;
                realpos.Y = vec.Y;
                bombtime = 0;

                // Next(0, 3) yields 0, 1 or 2.
                randomSpecialStart = random.Next(0, 3);

                pos.X = tilesafeLeftReal.Width + (int)realpos.X;
                pos.Y = tilesafeTopReal.Height + (int)realpos.Y;

                pos.X = (int)(pos.X * scalefactor);
                pos.Y = (int)(pos.Y * scalefactor);

                if (isShoot == true)
                {
                    pos.Width = (int)(paddleSizeWidth * scalefactor);
                    pos.Height = (int)(paddleSizeHeight * scalefactor);
                }
                else if (type == EBlockType.EBLOCKTYPE_SHOT)
                {
                    pos.Width = (int)(paddleSizeWidth * scalefactor);
                    pos.Height = (int)(paddleSizeHeight * scalefactor);
                }
                else
                {
                    pos.Width = (int)(blockSize * scalefactor);
                    pos.Height = (int)(blockSize * scalefactor);
                }
                velocity = initVelocity = vel;
            }

            /// <summary>
            /// Returns the first other present block whose screen rectangle overlaps this one, or
            /// null; pool order decides which one when several overlap.
            /// </summary>
            public CBlocks checkCollision()
            {
                for (int i = 0; i < maxBlocks; i++)
                {
                    if (Blocks[i].isThere == true)
                    {

                        if (Blocks[i] != this)
                        {
                            if(isShoot == true || Blocks[i].isShoot == true)
                            {
                                if (Blocks[i].pos.Intersects(pos) == true)
                                {
                                    return Blocks[i];
                                }
                            }                            
                            else if (Blocks[i].column == Blocks[i].column && Blocks[i].pos.Intersects(pos) == true)
                            {
                                return Blocks[i];
                            }
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Places this block's top 127 units above the other block's, one unit of overlap. A
            /// hard landing, more than 100 above the starting fall speed, also bumps the block and
            /// plays a sound; the speed then returns to initVelocity.
            /// </summary>
            public void setBlockAtopOf(CBlocks block)
            {

                if (velocity.Y > initVelocity.Y + 100f)
                {
                    shake = 1;
                    hitSnd.Play();
                }

                velocity = initVelocity;

                realpos.Y = block.realpos.Y - blockSize + 1;
                pos.Y = tilesafeTopReal.Height + (int)realpos.Y;
                pos.Y = (int)(pos.Y * scalefactor);



            }

            /// <summary>
            /// Starts the explosion in the first free emitter: ten particles from the block's
            /// top-left quarter, flying at up to 300 in any direction, scaled 0.1 to 0.5 and living
            /// 0.3 s. Special blocks use the particles of their current color. If every emitter is
            /// busy, nothing is shown.
            /// </summary>
            public void explosion()
            {
                for (int i = 0; i < maxBlocks; i++)
                {
                    if (explosionEmitter[i].isThere == false)
                    {
                        Texture2D tex = dropTexture;

                        if (type == EBlockType.EBLOCKTYPE_SPECIAL)
                        {
                            tex = getExplosionTexture(bombtype);
                        }
                        else
                        {
                            tex = getExplosionTexture(type);
                        }

                        explosionEmitter[i].init(tex, new Vector2(realpos.X, realpos.Y), new Vector2(realpos.X + blockSize / 2f, realpos.Y + blockSize / 2f), new Vector2(-300f, -300f), new Vector2(300f, 300f), 0.1f, 0.5f, 0.3f);
                        isExploded = true;
                        for (int j = 0; j < 10; j++)
                        {
                            explosionEmitter[i].emitt();
                        }
                        return;
                    }
                }
            }

            public void stopMove(Boolean stop)
            {
                bstopMove = stop;
            }

            /// <summary>
            /// Restores the starting speed and stops any bump.
            /// </summary>
            public void reset()
            {
                velocity = initVelocity;
                shake = 0;
            }

            /// <summary>
            /// Frees the slot and shows an explosion. Only blocks that were not fired score 10 and
            /// lower the column, field and level counters; a special block also flashes the
            /// background and clears every block of its current color.
            /// </summary>
            public void destroy()
            {
                // isThere goes false first, so the clearing loop of a special block and the other
                // pool loops skip this block.
                isThere = false;
                explosion();

                if (isShoot == false)
                {
                    score += 10;
                    blockArray[column]--;
                    blocksCount--;
                    destroyedBlocks--;
                }

                if (type == EBlockType.EBLOCKTYPE_SPECIAL)
                {
                    backgoundZoomTime = 0.5f;
                    destroy(bombtype);
                }
                reset();
            }



            /// <summary>
            /// Clears every present, non-fired block of the given color, each through destroy()
            /// with its own score. Called on any block other than a special one, it also destroys
            /// that block itself at the end.
            /// </summary>
            public void destroy(EBlockType itype)
            {
                for (int i = 0; i < maxBlocks; i++)
                {
                    if (Blocks[i].isThere == true && Blocks[i].type == itype && Blocks[i].isShoot == false)
                    {
                        Blocks[i].destroy();
                    }
                }

                if (type != EBlockType.EBLOCKTYPE_SPECIAL)
                {
                    destroy();
                }

                pengSnd.Play();

            }

            /// <summary>
            /// Destroys every present block within the given squared distance, fired paddles
            /// included, and sets nearby bombs to explode on their next update. With 60000 (about
            /// 245 units) and blocks on a 128 by 127 grid it reaches the eight neighbours: a
            /// diagonal one lies 128² + 127² = 32513 away, two columns over 65536 and two rows over
            /// 64516.
            /// </summary>
            public void destroyArea(float radius)
            {
                for (int i = 0; i < maxBlocks; i++)
                {

                    if (Blocks[i].isThere == true)
                    {
                        if (Blocks[i] != this)
                        {
                            // Squared distances avoid a square root; the radius argument is
                            // compared as a squared value.
                            float lenPos = (Blocks[i].realpos - realpos).LengthSquared();

                            if (lenPos < radius)
                            {
                                if (Blocks[i].type == EBlockType.EBLOCKTYPE_BOMB)
                                {
                                    Blocks[i].bombtime = bombtimer;
                                }
                                else
                                {
                                    Blocks[i].destroy();
                                }
                            }
                        }
                    }
                }

                pengSnd.Play();
            }

            /// <summary>
            /// Per-frame step: a super shot leaves trail particles; then, unless frozen, the block
            /// moves, ages its pop effect, runs the bomb or special timer, applies the bump or
            /// gravity, updates its screen rectangle and stops at the floor.
            /// </summary>
            public void update(float time)
            {
                if (isThere == false)
                {
                    return;
                }

                // Trail particles come first, so even a frozen super shot keeps emitting.
                if (type == EBlockType.EBLOCKTYPE_SHOT)
                {
                    superShotEmitter.emitt(realpos);
                }

                if (bstopMove == true)
                {
                    return;
                }

                realpos.X += velocity.X * time;
                realpos.Y += velocity.Y * time;

                if (notifySwitched > 0f)
                {
                    notifySwitched -= time * 2f;
                }

                if (notifySwitched < 0f)
                {
                    notifySwitched = 0f;
                }

                if (type == EBlockType.EBLOCKTYPE_BOMB)
                {
                    bombtime += time;

                    // An exploding bomb takes its neighbours, flashes the background, destroys
                    // itself and may finish the level, all inside the block update.
                    if (bombtime >= bombtimer)
                    {
                        destroyArea(60000f);
                        backgoundZoomTime = 0.5f;
                        destroy();

                        if (checkGameEnd())
                        {
                            levelDone = true;
                        }
                    }
                }
                else if (type == EBlockType.EBLOCKTYPE_SPECIAL)
                {
                    // For 16 seconds the shown color changes at each whole second; after that the
                    // block becomes a plain block of that color.
                    bombtime += time;

                    if (bombtime >= specialtimer)
                    {
                        type = bombtype;
                    }
                    else
                    {
                        // Example: a start offset of 2 and 3.4 seconds give (int)5.4 = 5, and 5 %
                        // 4 = 1, green.
                        EBlockType temptype = (EBlockType)(((int)(bombtime + randomSpecialStart)) % 4);
                        temptype = (EBlockType)MathHelper.Clamp((int)temptype, 0, 3);

                        if (temptype != bombtype)
                        {
                            bombtype = temptype;
                            notifySwitched = 1f;
                        }

                    }
                }

                // Gravity is not applied during the two bump frames.
                if (shake > 0)
                {
                    if (shake == 1)
                    {
                        realpos.Y -= 10f * scalefactor;
                    }
                    if (shake == 2)
                    {
                        realpos.Y += 10f * scalefactor;
                    }

                    shake++;

                    if (shake == 3)
                    {
                        shake = 0;
                    }

                }
                else
                {
                    // Gravity of 500 per second squared.
                    velocity.Y += 500.0f * time;
                }

                pos.X = tilesafeLeftReal.Width + (int)realpos.X;
                pos.Y = tilesafeTopReal.Height + (int)realpos.Y;


                pos.X = (int)(pos.X * scalefactor);
                pos.Y = (int)(pos.Y * scalefactor);


                // Fired paddles that fly past the left edge are freed here.
                if (realpos.X < -blockSize)
                {
                    destroy();
                }

                // Floors: a paddle rests with its top at 1070 - 101 = 969 and a block at 1070 -
                // 128 = 942; a hard landing bumps it and plays the hit sound.
                if (isShoot == true)
                {
                    if (realpos.Y >= (1070 - paddleSizeHeight))
                    {
                        if (velocity.Y > initVelocity.Y + 100f)
                        {
                            shake = 1;
                            hitSnd.Play();
                        }

                        velocity.Y = 0.0f;
                        realpos.Y = 1070 - paddleSizeHeight;

                    }
                }
                else
                {
                    if (realpos.Y >= (1070 - blockSize))
                    {
                        if (velocity.Y > initVelocity.Y + 100f)
                        {
                            shake = 1;
                            hitSnd.Play();
                        }
                        velocity.Y = 0.0f;
                        realpos.Y = 1070 - blockSize;
                    }
                }
            }

            /// <summary>
            /// Special blocks draw their current color, fired paddles map their color to the
            /// matching paddle image, and everything else uses its own texture. Bombs and special
            /// blocks then print their remaining seconds.
            /// </summary>
            public void draw(Color defaultSceneColor)
            {
                if (isThere == false)
                {
                    return;
                }

                if (type == EBlockType.EBLOCKTYPE_SPECIAL)
                {
                    spriteBatch.Draw(blockTextures[(int)bombtype], pos, defaultSceneColor);
                }
                else
                {
                    if (isShoot == true)
                    {
                        switch (type)
                        {
                            case EBlockType.EBLOCKTYPE_BLUE:
                                spriteBatch.Draw(blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTBLUE], pos, defaultSceneColor);
                                break;
                            case EBlockType.EBLOCKTYPE_GREEN:
                                spriteBatch.Draw(blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTGREEN], pos, defaultSceneColor);
                                break;
                            case EBlockType.EBLOCKTYPE_RED:
                                spriteBatch.Draw(blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTRED], pos, defaultSceneColor);
                                break;
                            case EBlockType.EBLOCKTYPE_YELLOW:
                                spriteBatch.Draw(blockTextures[(int)EBlockType.EBLOCKTYPE_SHOTYELLOW], pos, defaultSceneColor);
                                break;
                            case EBlockType.EBLOCKTYPE_SHOT:
                                spriteBatch.Draw(blockTextures[(int)EBlockType.EBLOCKTYPE_SHOT], pos, defaultSceneColor);
                                break;
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(blockTextures[(int)type], pos, defaultSceneColor);
                    }

                }



                // The bomb countdown is rounded by the "0" format: 5 - 1.4 = 3.6 shows as 4.
                if (type == EBlockType.EBLOCKTYPE_BOMB)
                {
                    spriteBatch.DrawString(standartFont, (bombtimer - bombtime).ToString("0"), new Vector2(pos.X + 50 * scalefactor, pos.Y + 55 * scalefactor), defaultSceneColor);
                    return;
                }

                if (type == EBlockType.EBLOCKTYPE_SPECIAL)
                {
                    if (notifySwitched > 0f)
                    {
                        // The pop image grows from 1 to 1.25 times the block while its alpha falls
                        // from 200 to 0 over half a second.
                        float switchScale = 1.25f - notifySwitched * 0.25f;
                        float width = (pos.Width * switchScale - pos.Width) / 2.0f;
                        Color signColor = defaultSceneColor;
                        signColor.A = (byte)(200 * notifySwitched);
                        spriteBatch.Draw(blockTextures[(int)bombtype], new Vector2(pos.X - width, pos.Y - width), null, signColor, 0, Vector2.Zero, switchScale * scalefactor, SpriteEffects.None, 0);
                    }

                    // Two-digit countdown: 16 - 7.3 = 8.7 prints as 09.
                    spriteBatch.DrawString(standartFont, (specialtimer - bombtime).ToString("00"), new Vector2(pos.X + 35 * scalefactor, pos.Y + 55 * scalefactor), defaultSceneColor);
                }
            }
        }

        //menü

        public enum EMenuItems
        {
            /// <summary>
            /// Values are item indices in the main menu; BUY must stay last, because
            /// removeLastEntry hides the last entry.
            /// </summary>
            EMENUITEM_STARTGAME = 0,
            EMENUITEM_HIGHSCORE,
            EMENUITEM_HOWTOPLAY,
            EMENUITEM_BUY
        };

        public enum EPauseMenuItems
        {
            /// <summary>
            /// Item indices of the pause menu.
            /// </summary>
            EPAUSEMENUITEM_RESUME = 0,
            EPAUSEMENUITEM_MENU
        };

        /// <summary>
        /// One menu entry: its scaled screen rectangle, fade-in alpha, highlight alpha, and normal
        /// and highlighted images.
        /// </summary>
        private class CMenuItem
        {
            public Rectangle pos;
            public float selalpha;
            public float alpha;
            public Texture2D texture;
            public Texture2D textureSelected;
        }

        /// <summary>
        /// Vertical menu whose entries fade in one after another, fade out the same way after
        /// disappear(), and show a highlight that follows the selection. update drives the
        /// animation and sets visible and fullOpaqueness for the caller; only the first count
        /// entries take part.
        /// </summary>
        public class CMenu
        {
            private CMenuItem[] menuItem;
            /// <summary>
            /// Index of the highlighted entry, read by the caller when an item is chosen.
            /// </summary>
            public int selectedItem;
            /// <summary>
            /// visible is false once a fade-out has finished; fullOpaqueness is true while every
            /// entry is fully shown and no fade-out runs.
            /// </summary>
            private Boolean bdisappear;
            public Boolean visible;
            public Boolean fullOpaqueness;

            /// <summary>
            /// Animation clock shared by the entries: it rises while they appear and falls while
            /// they disappear.
            /// </summary>
            private float timer;
            private int count;

            public CMenu(int icount)
            {
                count = icount;
                menuItem = new CMenuItem[count];

                for (int i = 0; i < count; i++)
                {
                    menuItem[i] = new CMenuItem();
                    menuItem[i].selalpha = 0f;
                    menuItem[i].alpha = 0f;
                }

                visible = true;
                timer = 0f;
                fullOpaqueness = false;
                selectedItem = 0;
            }

            /// <summary>
            /// Hides the last entry by shrinking count; its slot stays allocated but is no longer
            /// updated, drawn or selectable.
            /// </summary>
            public void removeLastEntry()
            {
                count--;
            }

            /// <summary>
            /// Stores the images and scaled screen rectangle of one entry; the size follows the
            /// normal image.
            /// </summary>
            public void setMenuItem(int item, Vector2 vec, Texture2D tex, Texture2D seltex)
            {
                menuItem[item].texture = tex;
                menuItem[item].textureSelected = seltex;
                menuItem[item].pos.X = tilesafeLeftReal.Width + (int)vec.X;
                menuItem[item].pos.Y = tilesafeTopReal.Height + (int)vec.Y;


                menuItem[item].pos.X = (int)(menuItem[item].pos.X * scalefactor);
                menuItem[item].pos.Y = (int)(menuItem[item].pos.Y * scalefactor);

                menuItem[item].pos.Width = (int)(menuItem[item].texture.Width * scalefactor);
                menuItem[item].pos.Height = (int)(menuItem[item].texture.Height * scalefactor);

            }

            /// <summary>
            /// Moves the highlight down with wrap-around; ignored during the fade-out.
            /// </summary>
            public void nextItem()
            {
                if (bdisappear == true)
                {
                    return;
                }

                selectedItem++;
                if (selectedItem >= count)
                {
                    selectedItem = 0;
                }
            }

            public void prevItem()
            {
                if (bdisappear == true)
                {
                    return;
                }

                selectedItem--;
                if (selectedItem < 0)
                {
                    selectedItem = count - 1;
                }
            }

            /// <summary>
            /// Starts the fade-out; from here on update lowers the clock.
            /// </summary>
            public void disappear()
            {
                bdisappear = true;

            }

            /// <summary>
            /// Returns to the starting state: visible, fully transparent entries, clock at 0 and
            /// the first entry highlighted.
            /// </summary>
            public void reset()
            {
                bdisappear = false;
                visible = true;

                fullOpaqueness = false;

                timer = 0f;

                for (int i = 0; i < count; i++)
                {
                    menuItem[i].selalpha = 0f;
                    menuItem[i].alpha = 0f;
                }
                selectedItem = 0;
            }

            /// <summary>
            /// Entry i fades in as timer - 0.1 × i, so each starts 0.1 s after the one before: at
            /// timer 0.5 the entries of a four-item menu sit at 0.5, 0.4, 0.3 and 0.2. During a
            /// fade-out, entries follow the falling clock until they reach 0 and stay there;
            /// visible stays true while any of them is above 0.
            /// </summary>
            public void update(float time)
            {
                // Both flags start from their all-done values, and any entry still changing clears
                // them.
                visible = false;
                fullOpaqueness = true;
                for (int i = 0; i < count; i++)
                {
                    if (bdisappear == true)
                    {
                        if (menuItem[i].alpha > 0f)
                        {
                            menuItem[i].alpha = timer - i * 0.1f;
                            visible = true;
                        }
                        fullOpaqueness = false;
                    }
                    else
                    {
                        if (menuItem[i].alpha < 1f)
                        {
                            menuItem[i].alpha = timer - i * 0.1f;
                            fullOpaqueness = false;
                        }
                        visible = true;
                    }

                    // The highlight changes by 5 units per second, so it appears or fades in 0.2
                    // s.
                    if (selectedItem == i)
                    {
                        if (menuItem[i].selalpha < 1f)
                        {
                            menuItem[i].selalpha += time * 5f;
                        }
                    }
                    else if (menuItem[i].selalpha > 0f)
                    {
                        menuItem[i].selalpha -= time * 5f;
                    }

                    menuItem[i].selalpha = MathHelper.Clamp(menuItem[i].selalpha, 0, 1);
                    menuItem[i].alpha = MathHelper.Clamp(menuItem[i].alpha, 0, 1);
                }

                // The timer moves once a frame, after all items have read it.
                if (bdisappear == true)
                {
                    timer -= time;
                }
                else
                {
                    timer += time;
                }

                // timer is clamped to count-1, so the last item still reaches alpha 1 (count-1
                // - (count-1)*0.1 ≥ 1 when count ≥ 3).
                timer = MathHelper.Clamp(timer, 0, count - 1);
            }

            /// <summary>
            /// Draws every entry with its alpha applied to the scene alpha, and the highlighted
            /// image on top, scaled once more by the highlight alpha.
            /// </summary>
            public void draw(Color defaultSceneColor)
            {
                for (int i = 0; i < count; i++)
                {
                    Color texturecolor = defaultSceneColor;

                    if (menuItem[i].alpha > 0f)
                    {
                        // Example: scene alpha 255, entry 0.5 and highlight 0.5 give 127 for the
                        // entry and 63 for its highlight.
                        texturecolor.A = (byte)(texturecolor.A * menuItem[i].alpha);

                        spriteBatch.Draw(menuItem[i].texture, menuItem[i].pos, texturecolor);

                        if (menuItem[i].selalpha > 0f)
                        {
                            texturecolor.A = (byte)(texturecolor.A * menuItem[i].selalpha);

                            spriteBatch.Draw(menuItem[i].textureSelected, menuItem[i].pos, texturecolor);
                        }
                    }
                }
            }
        }

        //player cls

        public class CPlayer
        {
            /// <summary>
            /// The character that fires paddles from a fixed position. shootBlock starts a paddle
            /// in a free pool slot and resets the cooldown; update plays the swing animation, which
            /// stays on its second-to-last frame while any listed key or button is held.
            /// </summary>
            private Rectangle pos;
            private Vector2 realpos;
            private Texture2D[] texture;
            /// <summary>
            /// Minimum time between two shots.
            /// </summary>
            private const float shootduration = 0.15f;
            private float shoottime;
            private float frametime;
            private static int fps = 15;
            public int currentFrame;
            private int frames;


            /// <summary>
            /// The position is scaled once here; the player never moves. Its size comes from frame
            /// 1.
            /// </summary>
            public CPlayer(Vector2 vec, Texture2D[] tex, int iframes)
            {
                texture = tex;
                realpos = vec;
                shoottime = shootduration;
                frames = iframes;

                pos.X = tilesafeLeftReal.Width + (int)realpos.X;
                pos.Y = tilesafeTopReal.Height + (int)realpos.Y;


                pos.X = (int)(pos.X * scalefactor);
                pos.Y = (int)(pos.Y * scalefactor);

                pos.Width = (int)(texture[1].Width * scalefactor);
                pos.Height = (int)(texture[1].Height * scalefactor);

            }

            /// <summary>
            /// Fires a paddle of the given type from 250 below the player's position, moving 1400
            /// left and 400 down per second. Returns false during the cooldown or when the pool is
            /// full; the cooldown restarts even when no slot is free.
            /// </summary>
            public Boolean shootBlock(EBlockType typ)
            {
                if (shoottime < shootduration)
                {
                    return false;
                }

                shoottime = 0f;
                for (int i = 0; i < maxBlocks; i++)
                {
                    if (Blocks[i].isThere == false)
                    {
                        Blocks[i].init(typ, new Vector2(realpos.X, realpos.Y + 250), new Vector2(-1400, 400), true);
                        Blocks[i].isShoot = true;
                        swingSnd.Play();
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Must run after shootBlock in the same frame: a shot leaves shoottime at exactly 0,
            /// which restarts the swing at frame 1.
            /// </summary>
            public void update(float time)
            {
                if (shoottime == 0)
                {
                    frametime = 0f;
                    frametime += time;
                    currentFrame = 1;
                }

                // Frame 0 is idle. Frames advance at 15 per second, hold on frame 5 while a listed
                // key or button is down, and wrap to 0 after frame 6, which ends the swing.
                if (currentFrame > 0)
                {
                    Boolean holding = currentKeyboardState.IsKeyDown(Keys.Left) ||
                        currentKeyboardState.IsKeyDown(Keys.Right) ||
                        currentKeyboardState.IsKeyDown(Keys.Up) ||
                        currentKeyboardState.IsKeyDown(Keys.Space) ||
                        currentKeyboardState.IsKeyDown(Keys.Down) ||
                        currentGamePadState.IsButtonDown(Buttons.A) ||
                        currentGamePadState.IsButtonDown(Buttons.B) ||
                        currentGamePadState.IsButtonDown(Buttons.X) ||
                        currentGamePadState.IsButtonDown(Buttons.LeftTrigger) ||
                        currentGamePadState.IsButtonDown(Buttons.RightTrigger) ||
                        currentGamePadState.IsButtonDown(Buttons.Y);

                    if (holding == false || currentFrame != (frames - 2))
                    {
                        frametime += time;

                        if (frametime >= (1f / fps))
                        {
                            currentFrame++;
                            frametime = 0f;
                        }

                        if (currentFrame > (frames - 1))
                        {
                            currentFrame = 0;
                        }
                    }
                }

                shoottime += time;

            }

            public void draw(Color defaultSceneColor)
            {
                spriteBatch.Draw(texture[currentFrame], pos, defaultSceneColor);
            }
        }

        //combo

        private class CComboScore
        {
            /// <summary>
            /// Popup shown for a combo: it rises from the hit block, grows and fades out over one
            /// second, and then grants 10 bonus seconds.
            /// </summary>
            private Texture2D texture;
            private Rectangle pos;
            private Vector2 realPos;
            private Vector2 initPos;
            private float runtime;
            private Boolean isThere;

            /// <summary>
            /// pos is the center of the hit block; the image is offset by half its size so it
            /// starts centered there.
            /// </summary>
            public void init(Vector2 pos, Texture2D tex)
            {
                isThere = true;
                realPos = initPos = pos;

                realPos.X -= tex.Width / 2;
                realPos.Y -= tex.Height / 2;

                runtime = 0f;
                texture = tex;
                this.pos.X = (int)((tilesafeLeftReal.Width + realPos.X) * scalefactor);
                this.pos.Y = (int)((tilesafeTopReal.Height + realPos.Y) * scalefactor);

                this.pos.Width = (int)(tex.Width * scalefactor);
                this.pos.Height = (int)(tex.Height * scalefactor);
            }

            public void reset()
            {
                runtime = 0f;
                isThere = false;

            }

            /// <summary>
            /// Moves up by 200 layout pixels per second.
            /// </summary>
            public void update(float time)
            {
                if (isThere == false)
                {
                    return;
                }
                realPos.Y -= time * 200f;


                runtime += time;
                pos.X = (int)((tilesafeLeftReal.Width + realPos.X) * scalefactor);
                pos.Y = (int)((tilesafeTopReal.Height + realPos.Y) * scalefactor);

                // The bonus is granted when the popup ends, not when it appears; reset() drops a
                // pending popup together with its bonus.
                if (runtime >= 1f)
                {
                    bonusTime += 10f;
                    isThere = false;
                }



            }

            public void draw(Color defaultSceneColor)
            {
                if (isThere == false)
                {
                    return;
                }

                // Alpha falls linearly with runtime and reaches 0 after one second, while the
                // scale grows from 0 to 2 about the top-left corner.
                defaultSceneColor.A -= (byte)(defaultSceneColor.A * runtime);

                spriteBatch.Draw(texture, new Vector2(pos.X, pos.Y), null, defaultSceneColor, 0, Vector2.Zero, runtime * 2f, SpriteEffects.None, 0);
            }


        }
    }
}
