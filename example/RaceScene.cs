/*
 * Builds in code the whole object graph of a race: audio sources, ground, prefabs for obstacles,
 * rolling balls, arrows and power-ups, a canvas with countdown, finish panel and power-up buttons,
 * seven characters and seven rivals, and the controller objects tied to them. Build makes a new
 * RaceScene on each call. Small helpers (Obj, Add, Box, Label, Effect) reduce each object to one
 * line. Runner builds players and rivals from shared parts and adds a role-specific controller.
 * Each component's references are set in a lambda right after AddComponent. AddMultiplayer runs
 * last and adds views, spawn points and the network player prefab. Program reads the public fields
 * to press buttons and read results.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a race scene from the real scripts as the game's scene holds them: objects, names, tags,
/// components, inspector values and references. Art is left out: bodies, effects and renderers are
/// blank placeholders.
/// </summary>
public class RaceScene
{
    /// <summary>
    /// This order fixes the indexes: Characters[i], Rivals[i] and the multiplayer models all follow
    /// it, and each rival's speed comes from its index here.
    /// </summary>
    public static readonly string[] CharacterNames = { "Ninja", "Cowboy", "Clown", "BruceLee", "Bunny", "Witch", "FantasyGirl" };

    /// <summary>
    /// These are filled once by Build so callers can reach the live scene objects.
    /// </summary>
    public GameController GameController;
    public NetworkManager NetworkManager;
    public MultiPlayerSceneFlag SceneFlag;
    public FinishLineScript FinishLine;
    public ObstacleGenerator ObstacleGenerator;
    public GameObject PlayersCollection, AIBots, Ground, Camera;
    /// <summary>The seven characters and rivals, in the order of CharacterNames.</summary>
    public GameObject[] Characters = new GameObject[7], Rivals = new GameObject[7];
    public GameObject DoubleJumpButton, SpeedBoosterButton, RadiusBlastButton, ShieldButton, HeadStartButton, TimerButton, AttackButton;
    public AudioSource UsePowerUpSound, AttackSound, ReceiveAttackSound, ObstacleHitSound, BackgroundMusic;
    public AdmobHandlerScript Admob;

    /// <summary>Registers the three tracks, so that loading any of them builds this scene.</summary>
    public static void Register()
    {
        foreach (var track in new[] { "JungleScene", "WinterScene", "CityScene" })
            Engine.RegisterScene(track, () => Build());
    }

    /// <summary>The "Ignore Raycast" layer: the runners' sensor and effect areas, which the rivals'
    /// sensor rays pass through and which don't touch one another (the project's collision matrix).</summary>
    const int IgnoreRaycast = 2;

    /// <summary>
    /// The layer is set at creation and the parent attached without keeping world position, so x, y
    /// and z are local to the parent. Activation comes last, after position and tag. A null tag
    /// leaves the object's default.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// init runs on the new component right after AddComponent returns, so any values it sets are
    /// not there yet during AddComponent itself.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Only the centre's height can be offset. For example, size 40 with cy 10 spans local y from
    /// -10 to 30.
    /// </summary>
    static BoxCollider Box(GameObject go, float sx, float sy, float sz, bool trigger, float cy = 0) =>
        Add<BoxCollider>(go, b => { b.size = new Vector3(sx, sy, sz); b.center = new Vector3(0, cy, 0); b.isTrigger = trigger; });

    static AudioSource Sound(string tag)
    {
        var go = Obj(tag, tag: tag);
        return Add<AudioSource>(go);
    }

    static Text Label(string name, GameObject parent, string text = "") => Add<Text>(Obj(name, parent), t => t.text = text);

    /// <summary>A blank placeholder for art that spawns and is cleaned up again.</summary>
    static GameObject Effect(string name) => Engine.MakePrefab(Obj(name));

    /// <summary>A power-up button: grey while its power-up runs, hidden when out of stock.</summary>
    static GameObject PowerUpButton<T>(string name, GameObject canvas, out Text text, out Text amount) where T : MonoBehaviour
    {
        // The button starts hidden, holds an Image, a Button and the tracker T, and gets two label
        // children, "<name>Text" and "<name>Amount". Both labels are handed back for
        // GameController.
        var button = Obj(name, canvas, active: false);
        Add<Image>(button);
        Add<Button>(button);
        var tracker = Add<T>(button);
        // This sets the tracker's public field named "Button" by reflection, so every T passed in
        // must declare that field; otherwise GetField returns null and SetValue throws.
        typeof(T).GetField("Button").SetValue(tracker, button);
        text = Label(name + "Text", button);
        amount = Label(name + "Amount", button);
        return button;
    }

    public static RaceScene Build()
    {
        var s = new RaceScene();
        // Objects on layer 2 (the runners' blast, shield, deflector, renderer and destroyer areas)
        // no longer collide with one another. The call is repeated on each Build.
        Physics.IgnoreLayerCollision(IgnoreRaycast, IgnoreRaycast);
        var canvas = Obj("Canvas");

        s.UsePowerUpSound = Sound("UsePowerUpSound");
        s.AttackSound = Sound("AttackSound");
        s.ReceiveAttackSound = Sound("ReceiveAttackSound");
        s.ObstacleHitSound = Sound("ObstacleHitSound");
        s.BackgroundMusic = Add<AudioSource>(Obj("BackgroundMusic"));
        s.Admob = Add<AdmobHandlerScript>(Obj("AdmobHandler"));

        // The ground is centred at z 500 and 1400 long, so it spans z -200 to 1200, past the
        // finish at 700. Its top face is at y 0 (centre -0.5, height 1).
        s.Ground = Obj("Ground", y: -0.5f, z: 500);
        Box(s.Ground, 100, 1, 1400, false);

        var bloodEffect = Effect("BloodParticleEffect");
        var genericEffect = Effect("GenericParticleEffect");

        // Track items placed by ObstacleGenerator (single player) and GameController (multiplayer).
        var obstacles = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // The first seven copies are tagged "Obstacle" and the last two "Tree". Each gets a
            // hidden mesh and an AttackObstacle before it becomes a prefab.
            var o = Obj("Obstacle" + (i + 1), tag: i < 7 ? "Obstacle" : "Tree");
            Box(o, 12, 6, 2, true);
            Add<Renderer>(Obj("Mesh", o)).enabled = false;
            Add<AttackObstacle>(o, a => { a.EffectDuration = 2; a.EffectAmount = 2; a.ParticleEffect = genericEffect; });
            obstacles[i] = Engine.MakePrefab(o);
        }
        var rollingTrigger = Obj("RollingBallTrigger");
        Box(rollingTrigger, 100, 10, 2, true);
        Add<RollingBallsTriggering>(rollingTrigger, r =>
        {
            r.LeftRollingBalls = Ball("LeftRollingBalls", typeof(MoveBallsLeft));
            r.RightRollingBalls = Ball("RightRollingBalls", typeof(MoveBallsRight));
            // All five arrow slots share one prefab.
            r.ArrowContainer = r.ArrowContainer2 = r.ArrowContainer3 = r.ArrowContainer4 = r.ArrowContainer5 = Arrows();
        });
        // The trigger becomes a prefab only after its references are set, so what it spawns points
        // at the ball and arrow prefabs.
        Engine.MakePrefab(rollingTrigger);
        var powerUps = new GameObject[4];
        // The tag order matches PowerUp1 to PowerUp4 below.
        string[] powerUpTags = { "ShieldPowerUp", "RadiusBlastPowerUp", "SpeedBoosterPowerUp", "DoubleJumpPowerUp" };
        for (int i = 0; i < 4; i++)
        {
            var p = Obj("PowerUp" + (i + 1), y: 1, tag: powerUpTags[i]);
            Box(p, 4, 4, 4, true);
            powerUps[i] = Engine.MakePrefab(p);
        }

        s.ObstacleGenerator = Add<ObstacleGenerator>(Obj("ObstacleGenerator", z: 20), g =>
        {
            g.Obstacle1 = obstacles[0]; g.Obstacle2 = obstacles[1]; g.Obstacle3 = obstacles[2];
            g.Obstacle4 = obstacles[3]; g.Obstacle5 = obstacles[4]; g.Obstacle6 = obstacles[5];
            g.Obstacle7 = obstacles[6]; g.Obstacle8 = obstacles[7]; g.Obstacle9 = obstacles[8];
            g.RollingBallTrigger = rollingTrigger;
            g.PowerUp1 = powerUps[0]; g.PowerUp2 = powerUps[1]; g.PowerUp3 = powerUps[2]; g.PowerUp4 = powerUps[3];
        });

        // Countdown, finish and power-up UI.
        var timerPanel = Obj("RaceTimerPanel", canvas);
        var raceTime = Label("RaceTime", timerPanel);
        // It starts inactive; Program's loop ends when it becomes active.
        var finishedPanel = Obj("RaceFinishedPanel", canvas, active: false);
        var positionText = Label("PositionText", finishedPanel);
        var rewardText = Label("RewardText", finishedPanel);
        var connectionFailed = Obj("ConnectionFailedPanel", canvas);

        s.DoubleJumpButton = PowerUpButton<PointerTrackerDoubleJump>("DoubleJump", canvas, out var doubleJumpText, out var doubleJumpAmount);
        s.SpeedBoosterButton = PowerUpButton<PointerTrackerSpeedBooster>("SpeedBooster", canvas, out var boosterText, out var boosterAmount);
        s.RadiusBlastButton = PowerUpButton<PointerTrackerRadiusBlast>("RadiusBlast", canvas, out var blastText, out var blastAmount);
        s.ShieldButton = PowerUpButton<PointerTrackerShieldButton>("ShieldButton", canvas, out var shieldText, out var shieldAmount);
        s.HeadStartButton = PowerUpButton<PointerTrackerHeadStartButton>("HeadStartButton", canvas, out var headStartText, out var headStartAmount);
        s.TimerButton = PowerUpButton<PointerTrackerTimerAttackButton>("TimerAttackButton", canvas, out var timerText, out var timerAmount);
        // Unlike the power-up buttons, the attack button starts active and has no labels.
        s.AttackButton = Obj("AttackButton", canvas);
        Add<Image>(s.AttackButton);
        Add<Button>(s.AttackButton);
        Add<PointerTrackerAttackButton>(s.AttackButton);

        // Runners: the seven characters start hidden; the race turns on the chosen one.
        s.PlayersCollection = Obj("PlayersCollection", active: false);
        s.AIBots = Obj("AIBots", active: false);
        for (int i = 0; i < 7; i++)
        {
            // The same index i names a character and its rival. All start at x 0 under collections
            // that are inactive.
            s.Characters[i] = Runner("Player_" + CharacterNames[i], s.PlayersCollection, 0, "Player", bloodEffect, genericEffect);
            s.Rivals[i] = Runner("Enemy_" + CharacterNames[i], s.AIBots, 0, "Enemy", bloodEffect, genericEffect);
        }

        // The object starts inactive, but its references are all set now.
        var gameControllerObject = Obj("GameController", active: false);
        s.GameController = Add<GameController>(gameControllerObject, g =>
        {
            g.Player_Ninja = s.Characters[0]; g.Player_Cowboy = s.Characters[1]; g.Player_Clown = s.Characters[2];
            g.Player_BruceLee = s.Characters[3]; g.Player_Bunny = s.Characters[4]; g.Player_Witch = s.Characters[5];
            g.Player_FantasyGirl = s.Characters[6];
            g.AttackTimerEffectDuration = 5;
            g.RaceFinishedPanel = finishedPanel;
            g.DoubleJump = s.DoubleJumpButton; g.DoubleJumpText = doubleJumpText; g.DoubleJumpAmount = doubleJumpAmount;
            g.SpeedBooster = s.SpeedBoosterButton; g.SpeedBoosterText = boosterText; g.SpeedBoosterAmount = boosterAmount;
            g.RadiusBlast = s.RadiusBlastButton; g.RadiusBlastText = blastText; g.RadiusBlastAmount = blastAmount;
            g.ShieldButton = s.ShieldButton; g.ShieldButtonText = shieldText; g.ShieldButtonAmount = shieldAmount;
            g.HeadStartButton = s.HeadStartButton; g.HeadStartButtonText = headStartText; g.HeadStartButtonAmount = headStartAmount;
            g.TimerAttackButton = s.TimerButton; g.TimerAttackButtonText = timerText; g.TimerAttackButtonAmount = timerAmount;
            g.AttackButton = s.AttackButton;
            g.BackgroundMusic = s.BackgroundMusic;
            g.EnemyPlayers = s.Rivals;
            g.JungleMapObstacles = obstacles;
            g.MaxTrackDisatance = 600;
            g.MinDistanceBetweenObstacles = 20;
            g.MaxDistanceBetweenObstacles = 40;
        });

        // This object stays active and gets the GameController as a GameObject, not as the
        // component.
        var networkManagerObject = Obj("NetworkManager");
        s.NetworkManager = Add<NetworkManager>(networkManagerObject, n =>
        {
            n.ConnectionFailedPanel = connectionFailed;
            n.RaceTimerPanel = timerPanel;
            n.RaceTime = raceTime;
            n.PlayersCollection = s.PlayersCollection;
            n.AIBots = s.AIBots;
            n.gameController = gameControllerObject;
        });

        s.SceneFlag = Add<MultiPlayerSceneFlag>(Obj("MultiPlayerSceneFlag"), f =>
        {
            f.NetworkManager = networkManagerObject;
            f.PlayerController = s.PlayersCollection;
            f.AIBots = s.AIBots;
        });

        // With a centre of 10 and a height of 40, the gate spans y -10 to 30 at z 700.
        var finish = Obj("FinishLine", z: 700);
        Box(finish, 100, 40, 2, true, 10); // a gate above the top of a double jump
        s.FinishLine = Add<FinishLineScript>(finish, f => { f.playerPositionText = positionText; f.RewardText = rewardText; });

        // The camera sits 10 up and 20 back, and the offsets are the same distances with opposite
        // signs.
        s.Camera = Obj("Main Camera", y: 10, z: -20);
        Add<CameraScript>(s.Camera, c => { c.player = s.PlayersCollection; c.OffsetY = -10; c.OffsetZ = 20; });
        // This comes last because it reads GameController, NetworkManager and FinishLine, which
        // must be set first.
        AddMultiplayer(s);
        return s;
    }

    /// <summary>
    /// The ball has gravity off and a trigger box. The mover component is given as a Type and added
    /// through the non-generic AddComponent. Each ball prefab gets its own hit effect.
    /// </summary>
    static GameObject Ball(string name, Type mover)
    {
        var balls = Obj(name, tag: "Obstacle");
        Box(balls, 10, 6, 6, true);
        Add<Rigidbody>(balls, r => r.useGravity = false);
        balls.AddComponent(mover);
        Add<AttackObstacle>(balls, a => { a.EffectDuration = 2; a.EffectAmount = 2; a.ParticleEffect = Effect("BallHitEffect"); });
        return Engine.MakePrefab(balls);
    }

    static GameObject Arrows()
    {
        // The arrows fly at head height: into a standing runner, over a sliding one.
        var arrows = Obj("ArrowContainer", tag: "Arrow");
        // Against a runner at y 1, the standing box spans y 0 to 2 and the slide box 0 to 0.8.
        // This box spans 0.9 to 2.1 above the arrows' own y, so at ground level it clears a slide
        // by 0.1.
        Box(arrows, 12, 1.2f, 2, true, cy: 1.5f);
        Add<AttackObstacle>(arrows, a => { a.EffectDuration = 2; a.EffectAmount = 2; a.ParticleEffect = Effect("ArrowHitEffect"); });
        return Engine.MakePrefab(arrows);
    }

    /// <summary>A character or rival: body, frog form, power-up areas, effects and its projectile.</summary>
    static GameObject Runner(string name, GameObject parent, float x, string tag, GameObject bloodEffect, GameObject genericEffect)
    {
        bool player = tag == "Player";
        // The runner starts inactive at y 1, so its 2-high box rests on the ground's top at y 0.
        var r = Obj(name, parent, x, 1, 0, active: false, tag: tag);
        Add<Rigidbody>(r);
        var collider1 = Box(r, 4, 2, 2, false);
        // Only one collider is enabled at a time; the controller gets both so it can swap them.
        var collider2 = Box(r, 4, 0.8f, 2, false, cy: -0.6f); // the slide: low, at the feet
        collider2.enabled = false;
        var anim = Add<Animator>(r, a => { a.clipLengths["Attack"] = 0.5f; a.clipLengths["Jump"] = 0.8f; a.clipLengths["Slide"] = 0.5f; });

        // The text after '_' names the bodies: "Player_Ninja" and "NetworkPlayer_Ninja" both give
        // "NinjaBodies".
        var bodies = Obj(name.Substring(name.IndexOf('_') + 1) + "Bodies", r);
        var bodyList = new GameObject[3];
        for (int i = 0; i < 3; i++) bodyList[i] = Obj("Body" + (i + 1), bodies, active: false);
        Add<SelectedBodyEnabler>(bodies, b => { b.anim = anim; b.Parent = r; b.Bodies = bodyList; b.avatars = new[] { new Avatar(), new Avatar(), new Avatar() }; });
        var frog = Obj("FrogBody", r, active: false);

        var blast = Obj("BlastObjects", r, active: false);
        // Both areas sit on the raycast-ignoring layer under inactive parents. GetChild(0) is the
        // area just created, since it is the parent's only child.
        Box(Obj("BlastArea", blast, layer: IgnoreRaycast), 40, 6, 40, true);
        Add<BlastLogic>(blast.transform.GetChild(0).gameObject);
        var shield = Obj("ShieldObjects", r, active: false);
        Box(Obj("ShieldArea", shield, layer: IgnoreRaycast), 8, 6, 8, true);
        Add<ShieldLogic>(shield.transform.GetChild(0).gameObject);
        // The deflector sits 3 units behind the runner, tagged by role.
        var deflector = Obj(player ? "PlayerDeflector" : "EnemyDeflector", r, z: -3, tag: player ? "PlayerDeflector" : "EnemyDeflector", layer: IgnoreRaycast);
        Box(deflector, 4, 2, 1, true);

        // The projectile: its name picks its kind (Shuriken, Bullet or WitchSpell).
        string kind = name.Contains("Cowboy") ? "Bullet" : name.Contains("Witch") ? "WitchSpell" : "Shuriken";
        // The projectile hangs under the runner's collection, not the runner, as
        // "PlayerNinjaShurikenContainer" for example. With a null parent it becomes a root object.
        var projectile = Obj(name.Replace("_", "") + kind + "Container", parent, active: false);
        Box(projectile, 2, 2, 2, true);
        Add<Rigidbody>(projectile, p => p.useGravity = false);
        Add<AttackingObject>(projectile, a =>
        {
            a.EffectDuration = 3; a.EffectAmount = 2; a.OffsetDuration = 0.5f;
            a.BloodParticleEffect = bloodEffect; a.GenericParticleEffect = genericEffect;
        });
        Add<ShurikenMover>(projectile, m => { m.Ninja = r; m.Shuriken = projectile; m.movementValue = 2; });
        Add<ShurikenRotator>(Obj("Mesh", projectile));
        var rope = Obj("CowboyRope", r, active: false);
        // The shot's container and its attack point are the same object.
        Add<Attack>(r, a => { a.PlayerAttackDelayTime = 3; a.ShurikenContainer = projectile; a.CowboyRope = rope; a.AttackPoint = projectile; });

        // Each call adds a new inactive child to the runner, so player and rival get separate
        // effect objects.
        GameObject effect(string n) => Obj(n, r, active: false);
        if (player)
        {
            // Only players get these areas: one 60 ahead and one 40 behind, both on the
            // raycast-ignoring layer.
            var rendererEnabler = Obj("RendererEnabler", r, z: 60, layer: IgnoreRaycast);
            Box(rendererEnabler, 70, 10, 10, true);
            Add<RendererController>(rendererEnabler);
            var destroyer = Obj("MultiPlayerObjectsDestroyer", r, z: -40, layer: IgnoreRaycast);
            Box(destroyer, 70, 10, 4, true);
            Add<MultiPlayerObstacleDestroyer>(destroyer);
            Add<PlayerController>(r, p =>
            {
                p.PlayerSpeed = 50; p.SpeedBoosterSpeed = 80; p.SpeedBoosterTime = 5; p.LaneDifference = 15;
                p.TransitionTime = 0.3f; p.movementSpeed = 30; p.JumpHeight = 8; p.DoubleJumpHeight = 14;
                p.DoubleJumpTime = 6; p.jumpSpeed = 5; p.BlastTime = 5; p.ShieldTime = 5; p.HeadStartTime = 5;
                p.BlastDurationTime = 3; p.minSwipeDistY = 50; p.minSwipeDistX = 50;
                p.BlastObjects = blast; p.ShieldObjects = shield; p.PlayerBody = bodies;
                p.PlayerCollider1 = collider1; p.PlayerCollider2 = collider2; p.anim = anim;
                p.DoubleJumpParticleEffect = effect("DoubleJumpParticleEffect");
                p.SpeedBoosterParticleEffect = effect("SpeedBoosterParticleEffect");
                p.RadiusBlastEffect = effect("RadiusBlastEffect");
                p.ShieldEffect = effect("ShieldEffect");
                p.HeadStartParticleEffect = effect("HeadStartParticleEffect");
                p.BodiesCollection = bodies; p.FrogBody = frog;
                p.RendererEnabler = rendererEnabler; p.MultiPlayerObjectsDestroyer = destroyer;
            });
        }
        else
        {
            var ray = Obj("RayPosition", r, z: 2);
            // Rivals differ a little in pace, so the places vary from race to race.
            Add<EnemyAI>(r, e =>
            {
                // Substring(6) drops "Enemy_", and each index step adds 2: Ninja (0) runs at 44,
                // Cowboy (1) at 46 and FantasyGirl (6) at 56. A name not in the list gives index
                // -1 and speed 42.
                e.EnemySpeed = 44 + 2 * Array.IndexOf(CharacterNames, name.Substring(6)); e.SpeedBoosterSpeed = 70; e.SpeedBoosterTime = 5;
                e.LaneDifference = 15; e.TransitionTime = 0.3f; e.movementSpeed = 30; e.rayPosition = ray;
                e.sensorLength = 25; e.AttackSensorLength = 40; e.JumpHeight = 8; e.DoubleJumpHeight = 14;
                e.DoubleJumpTime = 6; e.jumpSpeed = 5; e.BlastObjects = blast; e.BlastTime = 5;
                e.ShieldObjects = shield; e.ShieldTime = 5; e.PlayerBody = bodies;
                e.PlayerCollider1 = collider1; e.PlayerCollider2 = collider2; e.anim = anim;
                e.PlayerAttackDelayTime = 3; e.BlastDurationTime = 3;
                e.DoubleJumpParticleEffect = effect("DoubleJumpParticleEffect");
                e.SpeedBoosterParticleEffect = effect("SpeedBoosterParticleEffect");
                e.RadiusBlastEffect = effect("RadiusBlastEffect");
                e.ShieldEffect = effect("ShieldEffect");
                e.BodiesCollection = bodies; e.FrogBody = frog;
            });
        }
        return r;
    }

    #region Multiplayer
    public const string PlayerPrefabName = "NetworkPlayer_Ninja";
    public Transform[] SpawnPoints = new Transform[4];

    /// <summary>What the track holds for network races: PhotonViews (ids 1 to 3) on the objects that
    /// receive RPCs, four spawn points, and the network player prefab, registered with the Photon
    /// stand-in under NetworkManager.PlayerPrefabName.</summary>
    static void AddMultiplayer(RaceScene s)
    {
        // The pre-increment numbers the views 1, 2 and 3, in the array's order.
        int id = 0;
        foreach (var o in new Component[] { s.GameController, s.NetworkManager, s.FinishLine })
            Add<PhotonView>(o.gameObject, v => v.viewID = ++id);
        // These lateral offsets are multiples of the controllers' LaneDifference of 15.
        float[] lanes = { 0, -15, 15, -30 };
        for (int i = 0; i < 4; i++) s.SpawnPoints[i] = Obj("SpawnPoint" + (i + 1), x: lanes[i], y: 1).transform;
        var n = s.NetworkManager;
        n.PlayerPrefabName = PlayerPrefabName;
        n.SpawnPoint1 = s.SpawnPoints[0]; n.SpawnPoint2 = s.SpawnPoints[1]; n.SpawnPoint3 = s.SpawnPoints[2]; n.SpawnPoint4 = s.SpawnPoints[3];

        // The car: a runner whose PlayerController waits for "Go", its projectile inside it, and the
        // seven character models under its bodies, one shown by MultiPlayerCharacterEnabler.
        var car = Runner(PlayerPrefabName, null, 0, "Player", Effect("BloodParticleEffect"), Effect("GenericParticleEffect"));
        var controller = car.GetComponent<PlayerController>();
        // The controller starts off; PlayerEnablerGrassLand gets it below.
        controller.enabled = false;
        // Runner put the projectile at the root because the parent was null. Moving it under the
        // car makes it part of the prefab's hierarchy.
        car.GetComponent<Attack>().ShurikenContainer.transform.SetParent(car.transform);
        // This view keeps viewID 0 at build. Copies made through PhotonNetwork.Instantiate get
        // theirs in PhotonView.Claim, as ownerID * 1000 + n.
        Add<PhotonView>(car);
        var models = new GameObject[7];
        // The seven models join the three Body children under the car's "NinjaBodies" object, in
        // CharacterNames order.
        for (int i = 0; i < 7; i++) models[i] = Obj(CharacterNames[i], controller.BodiesCollection, active: false);
        Add<MultiPlayerCharacterEnabler>(car, m =>
        {
            m.Player_Ninja = models[0]; m.Player_Cowboy = models[1]; m.Player_Clown = models[2]; m.Player_BruceLee = models[3];
            m.Player_Bunny = models[4]; m.Player_Witch = models[5]; m.Player_FantasyGirl = models[6];
        });
        // The camera target starts hidden, 5 up and 10 behind the car.
        var cameraTarget = Obj("CameraTarget", car, y: 5, z: -10, active: false);
        Add<PlayerEnablerGrassLand>(car, p =>
        {
            p.CameraTarget = cameraTarget; p.Player = car;
            p.playerController = controller; p.playerRigidBody = car.GetComponent<Rigidbody>();
        });
        // Runner created the car inactive; it is activated before it is registered under the
        // prefab name.
        car.SetActive(true);
        PhotonServer.RegisterPrefab(PlayerPrefabName, car);
    }
    #endregion
}
