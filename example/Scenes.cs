// The engine's part of the start: the game's two scenes, built in code from the real scripts in
// src/ and wired as the scene files would wire them. Sprites are blank placeholders and prefabs sit
// under an inactive holder. The camera shows y -5..5; rows come into reach at the top edge.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Starts the game: scene 0 with the prefs kept in that file.</summary>
    public static void Start(string prefsFile)
    {
        Host.Reset(prefsFile);
        Host.AddScene("WelterenSplash", BuildSplash);
        Host.AddScene("Main", BuildMain);
        Host.Load(0);
    }

    static void BuildSplash()
    {
        Make("WelterenSplash").AddComponent<WelterenSplash>();
        var sound = Make("SoundController").AddComponent<SoundController>();
        sound._buttonTap = Audio(sound, "ButtonTap");
        sound._paddleCollision = Audio(sound, "PaddleCollision");
        sound._laserShoot = Audio(sound, "LaserShoot");
        sound._powerUp = Audio(sound, "PowerUp");
        sound._quit = Audio(sound, "Quit");
        sound._levelSelect = Audio(sound, "LevelSelect");
        sound._reward = Audio(sound, "Reward");
        sound._selectBallSkin = Audio(sound, "SelectBallSkin");
        Make("AdsController").AddComponent<AdsController>();
    }

    static void BuildMain()
    {
        var camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var game = Make("GameController").AddComponent<GameController>();
        var purchases = Make("Purchases").AddComponent<Purchases>();

        var canvas = Make("Canvas").transform;
        var splash = Make("SplashPanel", canvas).AddComponent<SplashPanel>();
        Press("Play", splash.transform, 0, 0, () => splash.StartGame());
        splash.Top = Make("Top", splash.transform, 0, 500);
        splash.highScore_txt = Label("HighScore", splash.Top.transform, 0, 300);
        splash.soundImg = Press("Sound", splash.Top.transform, 400, 300, () => splash.SoundSettings()).gameObject.AddComponent<Image>();
        splash.sound_on = new Sprite("sound on", 1, 1);
        splash.sound_off = new Sprite("sound off", 1, 1);
        splash.Bottom = Make("Bottom", splash.transform, 0, -500);
        splash.shootingSpeed = Label("Speed", splash.Bottom.transform, -200, -300);
        splash.shootingPower = Label("Power", splash.Bottom.transform, 200, -300);
        game.upgradeButton = Press("Upgrade", splash.Bottom.transform, 0, -400, () => game.OpenUpgradePopupFromSplash());
        Press("Rate", splash.Bottom.transform, -300, -500, () => game.Rate());
        game.inAppGO = Press("RemoveAds", splash.Bottom.transform, 300, -500, () => purchases.purchaseIAppItem()).gameObject;
        splash.Middle = Make("Middle", splash.transform);
        Picture("Logo", splash.Middle.transform, 0, 200);
        Picture("TapToStart", splash.Middle.transform, 0, -100);
        game.SPLASH_PANEL = splash.gameObject;

        game.scoreText = Label("Score", canvas, 0, 850, "0");
        game.newHighScore = Label("NewHighScore", canvas, 0, 780, "New high score!").gameObject;
        game.newHighScore.transform.localScale = Vector3.zero;
        game.PauseButton = splash.PauseButton = Press("Pause", canvas, 450, 850, () => game.PauseGame()).gameObject;
        game.PauseButton.SetActive(false);
        game.popupBG = Picture("PopupBG", canvas, 0, 0).gameObject;
        game.popupBG.SetActive(false);

        game.PAUSE_PANEL = Make("PausePanel", canvas);
        Label("Paused", game.PAUSE_PANEL.transform, 0, 200, "Paused");
        Press("Resume", game.PAUSE_PANEL.transform, 0, 0, () => game.Resume());
        Press("Home", game.PAUSE_PANEL.transform, 0, -150, () => game.Home());
        game.PAUSE_PANEL.SetActive(false);

        game.QUIT_PANEL = Make("QuitPanel", canvas);
        Label("QuitQuestion", game.QUIT_PANEL.transform, 0, 200, "Quit the game?");
        Press("QuitYes", game.QUIT_PANEL.transform, -200, 0, () => game.QuitYes());
        Press("QuitNo", game.QUIT_PANEL.transform, 200, 0, () => game.QuitNo());
        game.QUIT_PANEL.SetActive(false);

        game.GAMEOVER_PANEL = Make("GameOverPanel", canvas);
        Label("GameOver", game.GAMEOVER_PANEL.transform, 0, 600, "Game over");
        game.gameOverButtons = Make("GameOverButtons", game.GAMEOVER_PANEL.transform, 0, -1000);
        Press("Home", game.gameOverButtons.transform, 0, -700, () => game.Home());
        game.GAMEOVER_PANEL.SetActive(false);

        game.UPGRADE_PANEL = Make("UpgradePanel", canvas);
        var upgrade = game.UPGRADE_PANEL.AddComponent<UpgradePopup>();
        upgrade.PTS_text = Label("PTS", upgrade.transform, 0, 300);
        upgrade.speedUpgradeLevel_txt = Label("SpeedLevel", upgrade.transform, -250, 100);
        upgrade.speedUpgrade_PTS = Label("SpeedCost", upgrade.transform, -250, 0);
        Press("UpgradeSpeed", upgrade.transform, -250, -100, () => upgrade.UpgradeSpeed());
        upgrade.powerUpgradeLevel_txt = Label("PowerLevel", upgrade.transform, 250, 100);
        upgrade.powerUpgrade_PTS = Label("PowerCost", upgrade.transform, 250, 0);
        Press("UpgradePower", upgrade.transform, 250, -100, () => upgrade.UpgradePower());
        upgrade.maxLevel = Label("MaxLevel", upgrade.transform, 0, -250, "Max level reached").gameObject;
        upgrade.maxLevel.transform.localScale = Vector3.zero;
        game.UPGRADE_PANEL.transform.localScale = Vector3.zero;

        game.ONEMORELIFE = Make("OneMoreLife", canvas);
        Label("OneMoreLifeOffer", game.ONEMORELIFE.transform, 0, 200, "One more life?");
        Press("Continue", game.ONEMORELIFE.transform, 0, 0, () => game.ShowRewardedVideo());
        game.barFill = Picture("BarFill", game.ONEMORELIFE.transform, 0, -150);
        game.ONEMORELIFE.SetActive(false);

        var world = Make("World");
        for (int i = 0; i < 2; i++)
        {
            var tile = Make("Background" + (i + 1), world.transform, 0, 10 * i);
            Sprite(tile, 4.5f, 8, new Color(0.1f, 0.1f, 0.2f));
            tile.AddComponent<ScaleWidthToScreenWidth>();
            Scrolling(tile);
            var leapfrog = tile.AddComponent<RepositionBackground>();
            leapfrog.reference = camera.transform;
            leapfrog.groundHorizontalLength = 10;
        }
        game.sceneParent = Make("SceneParent", world.transform);
        var generator = Make("BlockGenerator", game.sceneParent.transform).AddComponent<BlockGenerator>();
        var blockSprite = new Sprite("block", 1, 1);
        for (int row = 0; row < 3; row++)
        {
            // The row's own trigger sits off screen beside its blocks, where the BlockShifer waits.
            var parent = Make("Row" + row, generator.transform, 0, 8 + 12 * row, "Block");
            parent.AddComponent<BlockParent>();
            Scrolling(parent);
            Trigger(parent, 1, 1).offset = new Vector2(-20, 0);
            for (int i = 0; i < 5; i++)
            {
                var block = Make("Block", parent.transform, i < 4 ? 2.1f - 1.4f * i : 0, 0, "Block");
                block.transform.localScale = new Vector3(1.4f, 1, 1);
                block.AddComponent<SpriteRenderer>().sprite = blockSprite;
                Trigger(block, 1, 1);
                block.AddComponent<Block>();
                Make("Number", block.transform).AddComponent<TextMesh>();
                block.SetActive(i < 4);
            }
        }
        var boosters = Make("BoosterManager", game.sceneParent.transform).AddComponent<BoosterManager>();
        Trigger(Make("BlockShifer", game.sceneParent.transform, -20, -9), 4, 1).gameObject.AddComponent<BlockShifer>();
        Trigger(Make("BoosterDestroyer", game.sceneParent.transform, 0, -8), 20, 1);
        var pool = Make("InactiveBalls", world.transform);
        var ballDestroyer = Make("BallDestroyer", world.transform, 0, 6.5f);
        Trigger(ballDestroyer, 20, 1);
        ballDestroyer.AddComponent<BallDestroyer>().nonActiveBalls = pool.transform;
        game.blockBreakParticle = Make("BlockBreak", world.transform).AddComponent<ParticleSystem>();
        world.SetActive(false);

        game.boxParent = Make("BoxParent", null, 0, -3);
        var shooter = Make("Box", game.boxParent.transform);
        shooter.AddComponent<Rigidbody2D>();
        // The Box's own trigger spans the screen width (orthographic size 5 at 1080 x 1920), so it
        // counts every block that passes the shooter alive and takes the boosters.
        Trigger(shooter, 10 * 1080 / 1920f, 0.5f);
        var box = shooter.AddComponent<Box>();
        box.box = Make("box", shooter.transform, 0, 0, "Box");
        Sprite(box.box, 1, 1, new Color(0.3f, 0.6f, 1));
        Trigger(box.box, 1, 1);
        box.box.AddComponent<ScaleWidth>();
        box.powerupText = Make("Caption", shooter.transform, 0, 1).AddComponent<TextMesh>();
        box.BoxFlash = Make("Flash", shooter.transform);
        Sprite(box.BoxFlash, 1.2f, 1.2f, Color.white);
        box.BoxFlash.SetActive(false);
        box.boxBreakParticle = Make("BoxBreak", shooter.transform).AddComponent<ParticleSystem>();
        box.activeBalls = game.activeBalls = Make("ActiveBalls", shooter.transform, 0, 0.6f).transform;
        box.activeBalls.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        box.nonActiveBalls = game.nonActiveBalls = pool.transform;

        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        box.ballPrefab = box.multipleBallPrefab = Make("Ball", prefabs.transform, 0, 0, "Ball");
        Sprite(box.ballPrefab, 0.25f, 0.25f, Color.white);
        box.ballPrefab.AddComponent<Rigidbody2D>();
        Trigger(box.ballPrefab, 0.25f, 0.25f);
        for (int i = 0; i < 5; i++)
        {
            var ball = Object.Instantiate(box.ballPrefab);
            ball.transform.parent = pool.transform;
            ball.SetActive(false);
        }
        string[] names = { "Multiply", "Speed", "Power", "Smash" }, tags = { "BallMultiply", "BallSpeed", "BallPower", "BlockSmash" };
        boosters.boosters = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var booster = boosters.boosters[i] = Make(names[i], prefabs.transform, 0, 0, tags[i]);
            Sprite(booster, 0.5f, 0.5f, new Color(1, 0.8f, 0));
            Trigger(booster, 0.5f, 0.5f);
            booster.AddComponent<Booster>();
            Scrolling(booster);
        }

        var topLeft = Make("TopLeft").AddComponent<MySetAnchor>();
        topLeft._MyAnchorPoint = MySetAnchor.MyAnchorPoint.TopLeft;
        var centerRight = Make("CenterRight").AddComponent<MySetAnchor>();
        centerRight._MyAnchorPoint = MySetAnchor.MyAnchorPoint.CenterRight;
        var uiCamera = Make("UICamera");
        uiCamera.AddComponent<Camera>();
        var viewport = uiCamera.AddComponent<UIViewport>();
        viewport.topLeft = topLeft.transform;
        viewport.bottomRight = centerRight.transform;
        viewport.fullSize = 5;

        game.BLOCKS = new[] { blockSprite };
        game.blockHeight = 1;
        game.startColor = new Color(0.2f, 0.8f, 0.3f);
        game.endColor = new Color(0.9f, 0.2f, 0.2f);
        game.levelPTS = new[] { 50, 200, 1000, 2500, 5000 };
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.transform.localScale = Vector3.one;
        return go;
    }

    static AudioSource Audio(Component owner, string name) => Make(name, owner.transform).AddComponent<AudioSource>();

    static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, float x, float y)
    {
        var image = Make(name, parent, x, y).AddComponent<Image>();
        image.sprite = new Sprite(name, 1, 1);
        return image;
    }

    static Button Press(string name, Transform parent, float x, float y, System.Action onClick)
    {
        var button = Make(name, parent, x, y).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }

    static void Sprite(GameObject go, float width, float height, Color color)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(go.name, width, height);
        renderer.color = color;
    }

    static BoxCollider2D Trigger(GameObject go, float width, float height)
    {
        var collider = go.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.size = new Vector2(width, height);
        return collider;
    }

    static void Scrolling(GameObject go)
    {
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<ScrollingObject>();
    }
}
