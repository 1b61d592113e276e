/*
 * Drives the title, options and level select scenes through Host, which loads a scene and runs
 * scripted commands (button calls, frame steps, selections, key presses, field sets), then checks
 * the reported scene loads, the UI selection and the audio volumes. The music manager's
 * AudioSource volume stands for music volume, the "system" AudioSource and GetSFXVolume for
 * effects volume. Several tests check that MusicManager.Instance persists across scene loads.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Title screen, options, menu sounds, refocus, music across scenes and level select.
/// </summary>
public class MenuTests {

    [Fact]
    public void TitleButtonsLoadLevelSelectAndQuitEndsTheRun()
    {
        Host.Load("title");
        // The player count chosen on the title screen shows up as the suffix of the level select
        // scene name.
        Assert.Contains("scene level_select_3", Host.Run("call ThreePlayers", "frames 1"));
        Host.Load("title");
        Assert.Contains("quit", Host.Run("call Quit"));
        Assert.True(Application.quit);
    }

    [Fact]
    public void OptionsSetVolumesAndEscapeClosesThem()
    {
        Host.Load("title");
        Host.Run("frames 1", "call Options", "set musicSlider 0.4", "call MusicVolume", "set sfxSlider 0.3", "call SFXVolume");
        // Opening options is expected to move the UI selection onto the music toggle.
        Assert.Equal("musicToggle", Host.Selected());
        Assert.Equal(.4f, Host.Get<AudioSource>("musicManager").volume);
        // The effects slider sets both the system source's volume and the manager's stored effects
        // volume.
        Assert.Equal(.3f, Host.Get<AudioSource>("system").volume);
        Assert.Equal(.3f, Host.Get<MusicManager>("musicManager").GetSFXVolume());

        Host.Run("set musicToggle false", "call MusicToggle", "set sfxToggle false", "call SFXToggle", "set musicSlider 0.9", "call MusicVolume");
        // With the music toggle off, moving the slider to 0.9 still leaves the music volume at
        // zero.
        Assert.Equal(0, Host.Get<AudioSource>("musicManager").volume);
        Assert.Equal(0, Host.Get<MusicManager>("musicManager").GetSFXVolume());

        Host.Run("press Escape", "frames 1");
        Assert.Null(GameObject.Find("options"));
        // Escape removes the options object and puts the selection back on TwoPlayers.
        Assert.Equal("TwoPlayers", Host.Selected());
    }

    [Fact]
    public void SelectingAnElementClicksOnTheSystemSource()
    {
        Host.Load("title");
        Host.Run("frames 1");
        // Carriage returns are stripped so the exact match holds whatever line endings Host
        // writes.
        Assert.Equal("sound click system 1.00\n", Host.Run("select FourPlayers").Replace("\r", ""));
    }

    [Fact]
    public void AnEmptySelectionGoesBackToTheLastSelected()
    {
        Host.Load("title");
        // After "select none" clears the selection, one frame is enough to restore FourPlayers.
        Host.Run("frames 1", "select FourPlayers", "frames 1", "select none", "frames 1");
        Assert.Equal("FourPlayers", Host.Selected());
    }

    [Fact]
    public void MusicSurvivesLoadsAndAnotherClipTakesOverWithTheVolumes()
    {
        Host.Load("title");
        MusicManager menu = Host.Get<MusicManager>("musicManager");
        menu.GetComponent<AudioSource>().volume = .5f;
        menu.SetSFXVolume(.3f);
        Host.Run("call TwoPlayers", "frames 2");
        // Moving to level select keeps the same manager, and only one object carries the
        // MusicManager tag.
        Assert.Single(GameObject.FindGameObjectsWithTag("MusicManager"));
        Assert.Same(menu, MusicManager.Instance);

        Host.Run("call Level1", "frames 2");
        // Unity's overloaded == treats the destroyed old manager as null; its replacement plays
        // levelMusic at the old volumes.
        Assert.True(menu == null);
        Assert.Equal("levelMusic", MusicManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal(.5f, MusicManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(.3f, MusicManager.Instance.GetSFXVolume());
    }

    [Fact]
    public void LevelSelectLoadsLevelsAndEscapesToTitleAtTheStoredVolume()
    {
        Host.Load("title");
        Host.Get<MusicManager>("musicManager").SetSFXVolume(.3f);
        Host.Run("call FourPlayers", "frames 2");
        // The level select scene applies the stored 0.3 effects volume to its own system source.
        Assert.Equal(.3f, Host.Get<AudioSource>("system").volume);
        Assert.Contains("scene level2_4", Host.Run("call Level2", "frames 1"));

        Host.Load("level_select_2");
        Assert.Contains("scene title", Host.Run("press JoystickButton1", "frames 1"));
    }
}
