/*
 * Builds every object the game's scripts need, wires them together and exposes the pieces Program
 * reads. SimpleCombat, BlockingSystem and WeaponSwitcher share one Controls asset. All three also
 * share one SwordAnimator, so each sees the same input and animation state. Activating the roots
 * runs Awake and OnEnable; Start and Update run only once Run drives frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The game's scene as the Unity editor would hold it, built in the engine's place: each object is
/// built inactive, its serialized fields are set, then the roots are activated.
/// </summary>
public sealed class Scene
{
    /// <summary>
    /// A field initializer, so it runs before the constructor body and the asset exists when the
    /// scripts receive it. File.ReadAllText throws if PlayerControls.inputactions is missing beside
    /// the executable.
    /// </summary>
    public readonly InputActionAsset Controls = InputActionAsset.FromJson(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerControls.inputactions")));

    public readonly GameObject Player, Sword, Arm, HudContainer, Enemy, DisclaimerPanel;
    public readonly PlayerStats Stats;
    public readonly BlockingSystem Blocking;
    public readonly SimpleCombat Combat;
    public readonly WeaponSwitcher Switcher;
    public readonly Animator SwordAnimator;
    public readonly Collider SwordCollider, PlayerCollider;
    public readonly Image ArmImage, HudFill;
    public readonly ArmAnimator ArmAnimator;
    public readonly StaminaUI Hud;
    public readonly TextMeshProUGUI HudText;
    public readonly EnemyHealth EnemyHealth;
    public readonly WindController Wind;
    public readonly Rigidbody ListedBody, TaggedBody, NearBody;
    public readonly LocationSpawner Spawner;
    public readonly List<LocationSpawner.PrefabSpawnData> SpawnEntries;
    public readonly Transform SpawnParent;
    public readonly MenuCameraMode MenuCamera;
    public readonly VideoPlayer LogoVideo;
    public readonly CanvasGroup LogoGroup;
    public readonly VideoLogoController Logo;

    public Scene()
    {
        Player = Build("Player");
        Player.tag = "Player";
        PlayerCollider = Player.AddComponent<Collider>();
        Stats = Player.AddComponent<PlayerStats>();
        Sword = Build("Sword", Player);
        Sword.tag = "Weapon";
        SwordAnimator = Sword.AddComponent<Animator>();
        SwordCollider = Sword.AddComponent<Collider>();
        // Each tuple names a field set by reflection through StandIn.Set, which throws
        // MissingFieldException on a misspelled name.
        Combat = Add<SimpleCombat>(Sword, ("_inputActions", Controls), ("_weaponAnimator", SwordAnimator), ("_playerStats", Stats));
        Arm = Build("Arm", Player);
        ArmImage = Arm.AddComponent<Image>();
        // Idle comes first because ArmAnimator's OnEnable plays _animations[0].
        ArmAnimator = Add<ArmAnimator>(Arm, ("_armImage", ArmImage), ("_animations", new[]
        {
            new ArmAnimation { name = "Idle", sprites = Sprites("idle", 4), frameRate = 8f, loop = true },
            new ArmAnimation { name = "Punch", sprites = Sprites("punch", 3), frameRate = 12f, loop = false },
        }));
        Blocking = Add<BlockingSystem>(Player, ("_inputActions", Controls), ("_swordAnimator", SwordAnimator));
        Switcher = Add<WeaponSwitcher>(Player, ("_inputActions", Controls), ("_armAnimator", ArmAnimator),
            ("_swordObject", Sword), ("_swordAnimator", SwordAnimator));

        GameObject hud = Build("StaminaHUD");
        HudContainer = Build("StaminaBar", hud);
        HudFill = HudContainer.AddComponent<Image>();
        HudText = HudContainer.AddComponent<TextMeshProUGUI>();
        Hud = Add<StaminaUI>(hud, ("_staminaFillImage", HudFill), ("_staminaText", HudText),
            ("_staminaContainer", HudContainer), ("_hideWhenFull", true));

        Enemy = Build("Enemy");
        Enemy.transform.position = new Vector3(0f, 0f, 3f);
        Enemy.AddComponent<Collider>();
        EnemyHealth = Enemy.AddComponent<EnemyHealth>();

        GameObject wind = Build("Wind");
        wind.transform.position = new Vector3(50f, 0f, 0f);
        // A yaw of 90 degrees turns local forward onto world +x.
        wind.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        // From the wind at (50, 0, 0), Crate is 100 away and Banner about 70.7, both outside the
        // 5-unit radius; Leaf is 2 away, inside it.
        ListedBody = Body("Crate", new Vector3(-50f, 0f, 0f));
        TaggedBody = Body("Banner", new Vector3(0f, 0f, -50f));
        TaggedBody.gameObject.tag = "WindAffected";
        NearBody = Body("Leaf", new Vector3(52f, 0f, 0f));
        // Physics.OverlapSphere returns colliders, so the radius search can only find Leaf, the
        // one body given a collider.
        NearBody.gameObject.AddComponent<Collider>();
        Wind = wind.AddComponent<WindController>();
        // Random interval off and minimum equal to maximum, so neither timing nor force has a
        // random range.
        Wind.UseRandomInterval = false;
        Wind.WindInterval = 1f;
        Wind.MinWindForce = Wind.MaxWindForce = 10f;
        Wind.AffectedRigidbodies.Add(ListedBody);
        Wind.UseTagToFindObjects = true;
        Wind.UseRadiusSearch = true;
        Wind.SearchRadius = 5f;

        GameObject spawner = Build("Spawner");
        SpawnParent = Build("Props").transform;
        // The prefabs are assets: active, and never activated in the scene's place.
        SpawnEntries = new List<LocationSpawner.PrefabSpawnData>
        {
            new LocationSpawner.PrefabSpawnData { prefab = new GameObject("Tree"), position = new Vector3(1f, 0f, 2f), rotation = new Vector3(0f, 90f, 0f), spawnName = "Oak" },
            new LocationSpawner.PrefabSpawnData { prefab = new GameObject("Rock"), position = new Vector3(-3f, 0f, 1f), scale = new Vector3(2f, 2f, 2f) },
        };
        // SpawnEntries is the same list object handed to the spawner, so Program reads each
        // entry's spawned object through it. Tree carries a rotation and spawnName, Rock a scale
        // of 2.
        Spawner = Add<LocationSpawner>(spawner, ("spawnParent", SpawnParent), ("prefabsToSpawn", SpawnEntries));

        MenuCamera = Build("Main Camera").AddComponent<MenuCameraMode>();

        GameObject disclaimer = Build("Disclaimer");
        DisclaimerPanel = Build("DisclaimerPanel", disclaimer);
        // DisclaimerManager sits on the root with the panel as its child, so the panel is hidden
        // in Awake when the root is activated.
        DisclaimerManager disclaimerManager = Add<DisclaimerManager>(disclaimer, ("_disclaimerPanel", DisclaimerPanel));
        GameObject logo = Build("Logo");
        LogoVideo = logo.AddComponent<VideoPlayer>();
        LogoVideo.clip = new VideoClip(3.0);
        LogoGroup = logo.AddComponent<CanvasGroup>();
        Logo = logo.AddComponent<VideoLogoController>();
        Logo.DisclaimerManager = disclaimerManager;

        // Scene load: the player first, as the HUD finds PlayerStats in its Awake.
        foreach (GameObject root in new[] { Player, hud, Enemy, wind, ListedBody.gameObject, TaggedBody.gameObject, NearBody.gameObject,
            SpawnParent.gameObject, spawner, MenuCamera.gameObject, disclaimer, logo })
        {
            // Each SetActive(true) runs Awake then OnEnable for that object's scripts in the order
            // they were added, then for its active children.
            root.SetActive(true);
        }
    }

    /// <summary>Runs frames at 60 per second for the given game time.</summary>
    public static void Run(float seconds)
    {
        // The frame count is RoundToInt(seconds × 60): 1.6 s gives 96 frames, 0.1 s gives 6, and
        // 1/60 s gives 1.
        for (int i = 0; i < Mathf.RoundToInt(seconds * 60f); i++) StandIn.Frame(1f / 60f);
    }

    /// <summary>A root is built inactive; a child under its inactive root.</summary>
    private static GameObject Build(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // A root is deactivated before any component is added, so no script messages fire; a child
        // keeps activeSelf true and waits only on its root.
        if (parent == null) gameObject.SetActive(false);
        else gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    /// <summary>
    /// The component is attached before its fields are set, so this must be called on an inactive
    /// object. On an active one, Awake would run before the fields are set.
    /// </summary>
    private static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields) StandIn.Set(component, field, value);
        return component;
    }

    private static Rigidbody Body(string name, Vector3 position)
    {
        GameObject body = Build(name);
        body.transform.position = position;
        return body.AddComponent<Rigidbody>();
    }

    private static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = $"{name}_{i}" }).ToArray();
}
