/*
 * Builds the scene, then runs one timeline of input and frames, taking readings at set moments.
 * Each reading is stored under its job number, so the printed order differs from the order of
 * events. Some readings are saved in locals before later steps change them.
 */
using System;
using System.Linq;
using UnityEngine;

// The host's part: the scene is built, the input a player would give is fed, frames are run, and
// one line per job of the game's scripts is printed from what they computed.
var scene = new Scene();
// Slots 1 to 11 hold one reading per job; slot 0 stays unused, as the print loop starts at 1.
var lines = new string[12];
bool videoFinished = false;
// The listener is added before any frame runs: the constructor has already run Awake and OnEnable,
// but Start waits for the first frame.
scene.Logo.OnVideoFinished.AddListener(() => videoFinished = true);
string Shown(GameObject gameObject) => gameObject.activeSelf ? "shown" : "hidden";

// With Screen at 1920x1080, this puts the cursor at (1920, 1080).
StandIn.SetMouse(new Vector2(Screen.width, Screen.height));
// 1.6 s is 96 frames at 1/60 s; the menu camera, wind and logo readings below are taken here,
// before any input.
Scene.Run(1.6f);
lines[9] = $"Menu camera: cursor at the top-right corner of {Screen.width}x{Screen.height}, camera angles {scene.MenuCamera.transform.rotation.eulerAngles}";
lines[11] = $"Wind: after one gust of force 10 along the wind object's local forward (world +x): listed Crate {scene.ListedBody.velocity}, "
    + $"tagged Banner {scene.TaggedBody.velocity}, Leaf in the radius {scene.NearBody.velocity}";
string logoDuring = $"during the video alpha {scene.LogoGroup.alpha}, blocks raycasts {scene.LogoGroup.blocksRaycasts}, disclaimer {Shown(scene.DisclaimerPanel)}";
string hudAtFull = $"at full stamina the bar is {Shown(scene.HudContainer)}";
Scene.Run(1.5f);
lines[10] = $"Logo: {logoDuring}; at the video's end ({scene.LogoVideo.time:F2} s) disclaimer {Shown(scene.DisclaimerPanel)}, OnVideoFinished raised: {videoFinished}";

StandIn.Press("<Mouse>/leftButton");
StandIn.Release("<Mouse>/leftButton");
// Read before any frame runs, so PlayerStats' regeneration in Update has not yet given back any of
// the cost.
float staminaAfterAttack = scene.Stats.CurrentStamina;
// Pressed again with no frame in between, so game time has not moved since the first press.
StandIn.Press("<Mouse>/leftButton");
lines[2] = $"Attack: Attack trigger set: {scene.SwordAnimator.GetBool("Attack")}, stamina {staminaAfterAttack}; a second press at once (cooldown) leaves {scene.Stats.CurrentStamina}";

StandIn.Press("<Mouse>/rightButton");
Scene.Run(1f);
string holding = $"held 1 s: blocking {scene.Blocking.IsBlocking}, IsBlocking {scene.SwordAnimator.GetBool("IsBlocking")}, stamina {scene.Stats.CurrentStamina:F1}";
lines[5] = $"Stamina HUD: {hudAtFull}; while blocking it is {Shown(scene.HudContainer)}, fill {scene.HudFill.fillAmount:F2}, text {scene.HudText.text}, colour {scene.HudFill.color}";
// Sent while the right button is still held, so hpBlocked records a touch during blocking;
// SendMessage calls OnTriggerEnter on the enemy's scripts directly, with no physics.
scene.Enemy.SendMessage("OnTriggerEnter", scene.PlayerCollider);
float hpBlocked = scene.Stats.CurrentHealth;
StandIn.Release("<Mouse>/rightButton");
Scene.Run(0.1f);
lines[1] = $"Block: {holding}; released: blocking {scene.Blocking.IsBlocking}, IsBlocking {scene.SwordAnimator.GetBool("IsBlocking")}";
// This touch comes after the release and 6 more frames, so it is the open case.
scene.Enemy.SendMessage("OnTriggerEnter", scene.PlayerCollider);
float staminaBeforeRest = scene.Stats.CurrentStamina;
// While PlayerStats is not blocking and below 100, it adds 10 × 1/60 per frame, about 10 over
// these 60 frames.
Scene.Run(1f);
lines[4] = $"Player stats: HP 100 -> {hpBlocked} on a blocked touch -> {scene.Stats.CurrentHealth} on an open one; stamina {staminaBeforeRest:F1} -> {scene.Stats.CurrentStamina:F1} after 1 s of rest";
Scene.Run(5f);
lines[5] += $"; 5 s later fill {scene.HudFill.fillAmount:F2}, text {scene.HudText.text}, the bar {Shown(scene.HudContainer)}";

StandIn.Press("<Keyboard>/q");
Scene.Run(0.3f);
string idleSprite = scene.ArmImage.sprite.name;
string afterOne = $"one press: sword {Shown(scene.Sword)}, arm {Shown(scene.Arm)}";
string finished = null;
// Subscribed before Punch plays, so its finish, raised once on the clip's last frame, is caught.
scene.ArmAnimator.OnAnimationFinished.AddListener(name => finished = name);
scene.ArmAnimator.Play("Punch");
Scene.Run(0.5f);
lines[7] = $"Arm animation: looping Idle at 8 fps shows {idleSprite} after 0.3 s; Punch (not looping) stays on {scene.ArmImage.sprite.name}, event raised with \"{finished}\"";
StandIn.Press("<Keyboard>/q");
lines[6] = $"Weapon switch: {afterOne}; a second press: sword {Shown(scene.Sword)}, arm {Shown(scene.Arm)}";

// Four hits are sent in one go, with no frame between them.
for (int hit = 0; hit < 4; hit++) scene.Enemy.SendMessage("OnTriggerEnter", scene.SwordCollider);
float enemyHp = scene.EnemyHealth.CurrentHealth;
// Destroy takes effect at the frame's end, so Enemy still compares non-null here; after the next
// frame, == treats it as null.
bool enemyThere = scene.Enemy != null;
Scene.Run(1f / 60f);
lines[3] = $"Enemy: 4 sword hits leave HP {enemyHp}, still there until the frame ends: {enemyThere}, gone after it: {scene.Enemy == null}; "
    + $"its touch took the player to {scene.Stats.CurrentHealth} (blocked once, open once)";

string Spawned() => string.Join(", ", scene.SpawnEntries.Select(e => $"{e.spawnedObject.name} at {e.spawnedObject.transform.position} under {e.spawnedObject.transform.parent.gameObject.name}"));
string atStart = Spawned();
// Index 1 is the second entry, the Rock prefab, in the list that Scene builds.
scene.Spawner.UpdatePrefabPosition(1, new Vector3(0f, 0f, 5f));
lines[8] = $"Spawner: at Start {atStart}; moved: {Spawned()}";

for (int job = 1; job < lines.Length; job++) Console.WriteLine($"{job}. {lines[job]}");
