/*
 * Checks the menu flow, pausing, round progress, scoring and upgrades by clicking buttons,
 * pressing keys and running frames through the host. It then reads the printed screen, the music
 * source, the time scale and the game manager's fields. A printed screen starts with the active
 * menu's name, followed by each control with its shown value in brackets. Several tests set
 * difficulty or upgrade points directly on the game manager before driving the game, so the
 * expected numbers scale with those values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void StartsOnTheMainMenuWithMenuMusicAndTimeFrozen()
    {
        Assert.StartsWith("screen: MainMenu StartGameButton [Start game] SettingsButton [Settings]\n", Host.Screen());
        Assert.Equal("MenuMusic", Music.clip.name);
        Assert.True(Music.isPlaying);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Game.difficulty);
    }

    [Fact]
    public void SettingsOpenFromTheMainMenuAndBackReturns()
    {
        Assert.StartsWith("screen: SettingsMenu VolumeSlider [1] ToggleMute [False] SettingsMenuBackButton [Back]\n", Do("click SettingsButton"));
        Assert.StartsWith("screen: MainMenu StartGameButton [Start game] SettingsButton [Settings]\n", Do("click SettingsMenuBackButton"));
    }

    [Fact]
    public void VolumeSliderAndMuteToggleDriveTheMusic()
    {
        // One frame runs before the music is read back, which gives the settings a frame update in
        // which to reach the music source.
        Do("click SettingsButton", "set VolumeSlider 0.3", "set ToggleMute true", "frames 1");
        Assert.Equal(0.3f, Music.volume);
        Assert.True(Music.mute);
        Do("set ToggleMute false", "frames 1");
        Assert.False(Music.mute);
    }

    [Fact]
    public void StartGameShowsRoundOneAndStartRoundRunsIt()
    {
        Assert.StartsWith("screen: StartRoundMenu StartRoundButton [Round 1]\n", Do("click StartGameButton"));
        Assert.StartsWith("screen: GameUI ScoreText [Score: 0]\n", Do("click StartRoundButton"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Round1Music", Music.clip.name);
        Assert.True(Music.loop);
    }

    [Fact]
    public void PauseHoldsEnemiesGunsAndSpawnersAndOpensSettings()
    {
        StartRound(1);
        Do("frames 200");
        var blob = GameObject.Find("AlienBlob(Clone)").transform;
        Assert.StartsWith("screen: PauseMenu DifficultyText [Difficulty: 1] PauseMenuSettingsButton [Settings] PauseMainMenuButton [Main menu]\n", Do("key P"));
        var held = blob.position;
        // While paused, 400 frames with the mouse held leave the blob where it was and bring no
        // new saucers and no player shots.
        Do("hold Mouse0", "frames 400", "release Mouse0");
        Assert.Equal(held, blob.position);
        Assert.Equal(1, Count("AlienBlob(Clone)"));
        Assert.Equal(0, Count("UFO(Clone)"));
        Assert.Equal(0, Count("Bullet(Clone)"));

        // Settings opened from the pause menu show a back button that differs from the one on the
        // main menu path, and that button returns to the pause menu.
        Assert.StartsWith("screen: SettingsMenu VolumeSlider [1] ToggleMute [False] PauseMenuSettingsBackButton [Back]\n", Do("click PauseMenuSettingsButton", "frames 1"));
        Assert.StartsWith("screen: PauseMenu ", Do("click PauseMenuSettingsBackButton"));
        Assert.StartsWith("screen: GameUI ", Do("key P", "frames 1"));
        // After resuming, a single frame is enough for the blob to fall below where it was held.
        Assert.True(blob.position.y < held.y);
    }

    [Fact]
    public void PauseMenuMainMenuButtonResetsDifficulty()
    {
        Game.difficulty = 2;
        StartRound(1);
        // Five frames of L put 50 points on the score before leaving through the pause menu, so
        // the score of 0 seen later shows that the left round was cleared.
        Do("hold L", "frames 5", "release L", "key P", "click PauseMainMenuButton", "frames 1");
        Assert.StartsWith("screen: MainMenu StartGameButton [Start game] SettingsButton [Settings]\n", Host.Screen());
        Assert.Equal(1, Game.difficulty);
        Assert.Equal(0, SceneManager.sceneAsked);
        Assert.Equal("MenuMusic", Music.clip.name);
        Assert.Equal(0, Time.timeScale);

        // The left round is gone: P does nothing on the new round prompt and the score starts at 0.
        Assert.StartsWith("screen: StartRoundMenu ", Do("click StartGameButton", "key P"));
        Assert.Contains("ScoreText [Score: 0]", Do("click StartRoundButton", "frames 1"));
    }

    [Fact]
    public void MeetingTheTargetCompletesTheRound()
    {
        StartRound(1);
        // At difficulty 1 the round 1 target is 100 points. Nine frames of L at 10 points each
        // reach only 90, so no scene has been asked for yet, and the tenth frame completes the
        // round.
        Do("hold L", "frames 9");
        Assert.Null(SceneManager.sceneAsked);
        Assert.StartsWith("screen: StartRoundMenu StartRoundButton [Round 2] ", Do("frames 1"));
        Assert.Equal("RoundCompleteClip", Music.clip.name);
        Assert.False(Music.loop);
        Assert.Equal(1, SceneManager.sceneAsked);
        Assert.Equal(0, Time.timeScale);
        // Completing a round freezes time, plays the round complete clip without looping, asks for
        // scene 1 and resets the round score to 0.
        Assert.Equal(0, Game.score);
    }

    [Fact]
    public void RoundTargetGrowsWithRoundAndDifficulty()
    {
        Game.difficulty = 2;
        StartRound(2);
        // StartRound(2) has already completed round 1, which asked for scene 1.
        Assert.Equal(1, SceneManager.sceneAsked);
        // Round 2 at difficulty 2 needs 10 × 2 × 2 = 40 frames of L (400 points), so 39 frames
        // fall short and the 40th completes it.
        Do("hold L", "frames 39");
        Assert.Equal(1, SceneManager.sceneAsked);
        Do("frames 1");
        Assert.Equal(2, SceneManager.sceneAsked);
    }

    [Fact]
    public void AfterRoundFiveTheEndScreenLeadsToAHigherDifficulty()
    {
        StartRound(5);
        Do("hold L", "frames 50", "release L");
        // Rounds 1 to 4 are played with 10, 20, 30 and 40 frames of L and round 5 with 50, so
        // total points are 10 × 150 = 1500.
        Assert.Contains(" EndGameScreen PointsText [Total Point: 1500] MainMenuButton [Main menu]\n", Do("frames 1"));
        Assert.StartsWith("screen: MainMenu ", Do("click MainMenuButton", "frames 1"));
        // Leaving the end screen through its main menu button raises the difficulty from 1 to 2.
        Assert.Equal(2, Game.difficulty);
        Assert.Equal("MenuMusic", Music.clip.name);
    }

    [Fact]
    public void KeyLAddsTenToScoreAndTotalEachFrame()
    {
        // The key press and the two held frames each add 10, giving 30, and the two frames after
        // release add nothing. No round is started, so L scores outside a round too.
        Do("key L", "hold L", "frames 2", "release L", "frames 2");
        Assert.Equal(30, Game.score);
        Assert.Equal(30, Game.totalPoints);
    }

    [Fact]
    public void UpgradePointsBuySpeedAndFireRate()
    {
        Game.difficulty = 2;
        Game.upgradePoints = 399;
        Do("frames 1");
        Assert.Equal(5f, Game.player.movementSpeed);
        // At difficulty 2, 399 points buy nothing, while 400 points buy one step of speed (5 to
        // 5.2) and of fire rate and use up every point.
        Game.upgradePoints = 400;
        Do("frames 1");
        Assert.Equal(5.2f, Game.player.movementSpeed);
        Assert.Equal(51, GameObject.Find("Gun").GetComponent<Gun>().fireRate);
        Assert.Equal(0, Game.upgradePoints);
    }

    [Fact]
    public void PDoesNothingBeforeARoundOrWithSettingsOpen()
    {
        Assert.StartsWith("screen: MainMenu ", Do("key P"));
        Assert.StartsWith("screen: StartRoundMenu ", Do("click StartGameButton", "key P"));
        // With settings opened from the pause menu, P neither closes them nor resumes the game.
        Do("click StartRoundButton", "key P", "click PauseMenuSettingsButton");
        Assert.StartsWith("screen: SettingsMenu ", Do("key P"));
        Assert.False(Game.isGameActive);
    }
}
