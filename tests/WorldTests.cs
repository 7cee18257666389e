using System.Linq;
using UnityEngine;
using Xunit;

public class LocationSpawnerTests : SceneTest
{
    private GameObject Spawned(int index) => S.SpawnEntries[index].spawnedObject;

    [Fact]
    public void StartSpawnsEachEntryNamedAtItsPoseUnderTheParent()
    {
        // One frame runs so the spawner's start-up has created both entries before they are read.
        Run(1f / 60f);
        Assert.Equal("Oak", Spawned(0).name);
        Assert.Equal("Rock", Spawned(1).name);
        Assert.Equal("(1.00, 0.00, 2.00)", Spawned(0).transform.position.ToString());
        Assert.Equal("(0.00, 90.00, 0.00)", Spawned(0).transform.rotation.eulerAngles.ToString());
        Assert.Equal("(2.00, 2.00, 2.00)", Spawned(1).transform.localScale.ToString());
        Assert.Same(S.SpawnParent, Spawned(1).transform.parent);
    }

    [Fact]
    public void RespawningReplacesTheLiveInstanceAndOutOfRangeChangesNothing()
    {
        Run(1f / 60f);
        GameObject oak = Spawned(0), rock = Spawned(1);
        // Indexes 2 and -1 fall outside the two entries and must leave the existing instances as
        // they are.
        S.Spawner.SpawnPrefab(2);
        S.Spawner.SpawnPrefab(-1);
        Assert.Same(oak, Spawned(0));
        S.Spawner.SpawnPrefab(0);
        // The replaced instance reads as destroyed at once, with no frame run in between.
        Assert.True(oak == null);
        Assert.Equal("Oak", Spawned(0).name);
        // Moving an entry respawns it: the old rock is gone and the new one stands at the given
        // point.
        S.Spawner.UpdatePrefabPosition(1, new Vector3(0f, 0f, 5f));
        Assert.True(rock == null);
        Assert.Equal("(0.00, 0.00, 5.00)", Spawned(1).transform.position.ToString());
        S.Spawner.ClearAllSpawned();
        Assert.All(S.SpawnEntries, entry => Assert.Null(entry.spawnedObject));
    }
}

public class MenuCameraModeTests : SceneTest
{
    [Fact]
    public void CursorAtAnEdgeTurnsTheCameraByTheBoundedAngle()
    {
        StandIn.SetMouse(new Vector2(Screen.width, Screen.height));
        Run(2f);
        // The cursor in the top-right corner gives (355.5, 4.5, 2.25) after 2 s; 355.5 is a pitch
        // of -4.5 wrapped into 0..360 by eulerAngles, and centring the cursor brings every angle
        // back to 0.
        Assert.Equal("(355.50, 4.50, 2.25)", S.MenuCamera.transform.rotation.eulerAngles.ToString());
        StandIn.SetMouse(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Run(2f);
        Assert.Equal("(0.00, 0.00, 0.00)", S.MenuCamera.transform.rotation.eulerAngles.ToString());
    }

    [Fact]
    public void TighterLimitClampsTheAngle()
    {
        // With the limit lowered to 2, a cursor at the right edge turns the camera to only 2
        // degrees.
        StandIn.Set(S.MenuCamera, "_maxHorizontalAngle", 2f);
        StandIn.SetMouse(new Vector2(Screen.width, Screen.height / 2f));
        Run(2f);
        Assert.Equal(2f, S.MenuCamera.transform.rotation.eulerAngles.y, 0.01f);
    }
}

public class VideoLogoControllerTests : SceneTest
{
    [Fact]
    public void LogoIsShownDuringTheVideoThenTheDisclaimerBeforeOnVideoFinished()
    {
        bool? shownAtFinish = null;
        S.Logo.OnVideoFinished.AddListener(() => shownAtFinish = S.DisclaimerPanel.activeSelf);
        // At 2.9 s the logo is fully shown but takes no clicks or focus and the disclaimer is
        // still hidden; by 3.1 s the listener has run and seen the panel already active, so the
        // panel is shown before OnVideoFinished is raised.
        Run(2.9f);
        Assert.Equal(1f, S.LogoGroup.alpha);
        Assert.False(S.LogoGroup.blocksRaycasts);
        Assert.False(S.LogoGroup.interactable);
        Assert.False(S.DisclaimerPanel.activeSelf);
        Assert.Null(shownAtFinish);
        Run(0.2f);
        Assert.True(shownAtFinish);
    }
}

public class WindControllerTests : SceneTest
{
    // One gust of force 10 over 0.5 s as a half sine, at 60 frames a second: 10 * 0.5 * 2 / pi.
    private const float OneGust = 3.18f;

    [Fact]
    public void GustPushesListedTaggedAndNearBodiesAlongTheLocalDirection()
    {
        // 1.6 s is long enough for exactly one gust, which must push each of the three bodies
        // along world x and leave z at zero.
        Run(1.6f);
        foreach (Rigidbody body in new[] { S.ListedBody, S.TaggedBody, S.NearBody })
        {
            Assert.Equal(OneGust, body.velocity.x, 0.01f);
            Assert.Equal(0f, body.velocity.z, 0.001f);
        }
    }

    [Fact]
    public void BodiesFoundByTagAndRadiusAreListedOnce()
    {
        // Tagging the near and listed bodies as well finds them again by tag, yet each must appear
        // once; sorting both sides by name makes the check ignore order, while a repeated body
        // would still make the lists differ in length.
        S.NearBody.gameObject.tag = S.ListedBody.gameObject.tag = "WindAffected";
        // A body out of the radius whose collider, a child, lies within it.
        var twig = new GameObject("Twig");
        twig.transform.position = new Vector3(51f, 0f, 0f);
        twig.AddComponent<Collider>();
        twig.transform.SetParent(new GameObject("Branch").transform);
        Rigidbody branch = twig.transform.parent.gameObject.AddComponent<Rigidbody>();
        Run(1f / 60f);
        Assert.Equal(new[] { S.ListedBody, S.TaggedBody, S.NearBody, branch }.OrderBy(b => b.gameObject.name),
            S.Wind.AffectedRigidbodies.OrderBy(b => b.gameObject.name));
    }

    [Fact]
    public void SetWindActiveFalseEndsTheCycleAfterTheGustItWaitsForAndTrueStartsItAgain()
    {
        Run(1.6f);
        // The gust already waited for still blows after the call, so 5 more seconds give two gusts
        // in all; turning the wind on again adds a third within 1.6 s.
        S.Wind.SetWindActive(false);
        Run(5f);
        Assert.Equal(2 * OneGust, S.ListedBody.velocity.x, 0.02f);
        S.Wind.SetWindActive(true);
        Run(1.6f);
        Assert.Equal(3 * OneGust, S.ListedBody.velocity.x, 0.03f);
    }

    [Fact]
    public void ManualGustPushesAndTheCycleGoesOnFromIt()
    {
        Run(1f / 60f);
        S.Wind.TriggerManualGust();
        // The manual gust counts as one of the three, 3 × 3.18 ≈ 9.54, and the cycle then goes on
        // from it.
        Run(2.6f);
        Assert.Equal(3 * OneGust, S.ListedBody.velocity.x, 0.03f);
    }
}
