/*
 * Drives MainControl through Scene exactly as the example does, by feeding it input lines and then
 * reading the sprites, animators, sound counts and positions it leaves behind. Each test starts
 * from a fresh scene in the first round and checks one rule: aiming, selection, start, hits,
 * countdown, end of round, retry, or ignored clicks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine stand-in's static state, run one by one.
public class MainControlTests
{
    /// <summary>
    /// Screen rows 100 pixels apart. At 10 degrees per 100 pixels from the centre row 300, they
    /// tilt the hand onto the three body spheres, which sit 1.76 units apart at distance 10.
    /// </summary>
    const int Body1 = 400, Body2 = 300, Body3 = 200;

    /// <summary>
    /// xUnit builds a new class instance for each test, and Scene clears the shared collider list,
    /// so no test sees another's scene.
    /// </summary>
    readonly Scene scene = new Scene();
    MainControl game => scene.game;

    void Click(string button) => scene.Run($"400 {Scene.ButtonY[button]} click");
    void Shoot(int y) => scene.Run($"400 {y} click");

    /// <summary>
    /// The wait of 13 seconds covers the 10-second count plus the 3 seconds of EndTime, so the
    /// round has fully ended and Retry is showing.
    /// </summary>
    void Round(params int[] shots)
    {
        Click("StartButton");
        foreach (int y in shots) Shoot(y);
        scene.Run("wait 13");
    }

    [Fact]
    public void MouseMoveTurnsHandByFixFactorsWithoutRoll()
    {
        // 100 pixels above centre gives 10 degrees of pitch. The yaw stays at the 180 the hand was
        // turned to face the camera.
        scene.Run("400 400");
        Vector3 aim = game.HandObj.transform.rotation.eulerAngles;
        Assert.Equal(10, aim.x, 2);
        Assert.Equal(180, aim.y, 2);
        scene.Run("500 400");
        aim = game.HandObj.transform.rotation.eulerAngles;
        Assert.Equal(190, aim.y, 0);
        // Roll may read back just under 360, so it is folded to near zero before the comparison.
        Assert.Equal(0, aim.z > 180 ? aim.z - 360 : aim.z, 3);
    }

    [Fact]
    public void ShooterButtonsCycleAndWrap()
    {
        scene.Run("400 300");
        foreach (var (button, shown) in new[] { ("SNext", "1"), ("SNext", "0"), ("SPast", "1"), ("SPast", "0") })
        {
            Click(button);
            Assert.Equal(shown, Scene.Shown(game.selectShooter, game.ChracterPos));
            // With two shooters, the one not shown must be parked at othersPos.
            Assert.Equal(game.othersPos.transform.position, game.selectShooter[1 - int.Parse(shown)].transform.position);
        }
    }

    [Fact]
    public void EnemyButtonsCycleAndWrap()
    {
        foreach (var (button, shown) in new[] { ("ENext", "1"), ("ENext", "2"), ("ENext", "0"), ("EPast", "2"), ("EPast", "1") })
        {
            Click(button);
            Assert.Equal(shown, Scene.Shown(game.selectEnemy, game.EnemyPos));
            Assert.Equal(2, game.selectEnemy.Count(e => e.transform.position == game.othersPos.transform.position));
        }
    }

    [Fact]
    public void StartSetsUpTheChosenShooterAndEnemy()
    {
        Click("SNext");
        Click("EPast");
        Click("StartButton");
        Assert.True(game.DoorAni.GetBool("isOpen"));
        Assert.False(game.RetryButton.activeSelf);
        Assert.Equal("10", game.Count1.sprite.name + game.Count2.sprite.name);
        // Shooter 1 and enemy 2 are chosen here: SNext from 0, and EPast wrapping from 0 to 2.
        Assert.Equal(new[] { false, true, true, true }, game.playShooter.Select(r => r.enabled));
        Assert.Same(game.PlayerHand[1], game.HandSprite.sprite);
        Assert.Equal("2", Scene.Shown(game.playEnemy, game.playEnemyPos));
        Assert.Equal(new[] { false, false, true }, game.ColliderType.Select(c => c.activeSelf));
    }

    [Fact]
    public void ShotCountsEachZoneOnce()
    {
        Click("SNext");
        Click("ENext");
        Click("StartButton");
        int shots = 0;
        foreach (int zone in new[] { Body1, Body2, Body3 })
        {
            // Enemy 1 reports its hits through EN2Sound[0]. A second shot at the same zone still
            // plays the shooter's sound but adds no hit.
            int hits = game.EN2Sound[0].starts;
            Shoot(zone);
            Assert.Equal(hits + 1, game.EN2Sound[0].starts);
            Assert.True(game.ShootAni2.GetFloat("State") > 0);
            Assert.True(game.tempHurt.GetFloat("isHurt") > 0);
            Shoot(zone);
            Assert.Equal(shots += 2, game.ShootSound[1].starts);
            Assert.Equal(hits + 1, game.EN2Sound[0].starts);
        }
    }

    [Fact]
    public void CountdownShowsSecondsLeftRoundedUp()
    {
        Click("StartButton");
        scene.Run("wait 2.5");
        // After 160 frames, 7.5 seconds remain, shown as the digits 0 and 8.
        Assert.Equal("08", game.Count1.sprite.name + game.Count2.sprite.name);
    }

    [Fact]
    public void EnemyReactsByZonesHitAfterTheCountdown()
    {
        // Each case gives the zones shot, the expected DieStep, and the index of the EN1Sound that
        // should start: all three zones give 1 and 4, Body2 alone gives 2 and 3, and no hits give
        // 3 and 2.
        foreach (var (shots, step, sound) in new[] { (new[] { Body1, Body2, Body3 }, 1, 4), (new[] { Body2 }, 2, 3), (new int[0], 3, 2) })
        {
            Click("StartButton");
            Assert.False(game.RetryButton.activeSelf);
            Assert.Equal(0, game.EnemyAni[0].GetInteger("DieStep"));
            foreach (int y in shots) Shoot(y);
            scene.Run("wait 10");
            Assert.True(game.EndCameraAni.GetBool("isCameraMove"));
            Assert.Equal(0, game.EnemyAni[0].GetInteger("DieStep"));
            scene.Run("wait 1");
            Assert.Equal(step, game.EnemyAni[0].GetInteger("DieStep"));
            Assert.Equal(1, game.EN1Sound[sound].starts);
            scene.Run("wait 2");
            Assert.True(game.RetryButton.activeSelf);
        }
    }

    [Fact]
    public void RetryMovesCameraBackAndShutsDoor()
    {
        Round();
        Click("RetryButton");
        Assert.False(game.EndCameraAni.GetBool("isCameraMove"));
        Assert.False(game.DoorAni.GetBool("isOpen"));
    }

    [Fact]
    public void ClicksOutsideTheRoundOrOffButtonsDoNothing()
    {
        Shoot(Body1);
        Round();
        Shoot(Body1);
        Assert.Equal(0, game.ShootSound[0].starts);
        Assert.Equal(0, game.EN1Sound[0].starts);
        // x = 100 is 3 units left of the button column, so the click hits no button.
        scene.Run("100 300 click");
        Assert.Equal(1, game.UISound[1].starts);
        Assert.Equal(0, game.UISound[0].starts);
        Assert.True(game.DoorAni.GetBool("isOpen"));
        Assert.Equal(("0", "0"), (Scene.Shown(game.selectShooter, game.ChracterPos), Scene.Shown(game.selectEnemy, game.EnemyPos)));
    }
}
