/*
 * Runs the in-game pause menu. Escape or joystick button 7 freezes time and disables every
 * player's PlayerController, and the same keys resume play when no submenu is open. Escape or
 * joystick button 1 closes the options or controls panel and goes back to the pause panel. The
 * volume handlers keep the music manager's AudioSource and the listed SFX sources in step with the
 * toggles and sliders, writing zero while a toggle is off. SystemManager turns this component on
 * after the intro transition and off when a match ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseBehavior : MonoBehaviour {
  public GameObject pause;
  public GameObject controls;
  public GameObject options;
  public Toggle musicToggle;
  public Toggle sfxToggle;
  public Slider musicSlider;
  public Slider sfxSlider;
  GameObject musicManager;
  public AudioSource[] sfxGenerators;
  public AudioClip select;

  // Use this for initialization
  void Start () {
    // Sliders start from the music manager's current volumes, so the menu shows the settings
    // already in effect.
    musicManager = GameObject.FindGameObjectWithTag("MusicManager");
    musicSlider.value = musicManager.GetComponent<AudioSource>().volume;
    sfxSlider.value = musicManager.GetComponent<MusicManager>().GetSFXVolume();
  }
  
  // Update is called once per frame
  void Update () {
    if(musicManager == null)
      musicManager = GameObject.FindGameObjectWithTag("MusicManager");

    // Pausing is skipped while a submenu is open. The submenu checks run after this one, so an
    // Escape that closes a submenu is not also read as resume in the same frame.
    if(!options.activeInHierarchy && !controls.activeInHierarchy) {
      if(Input.GetKeyDown(KeyCode.JoystickButton7) || Input.GetKeyDown(KeyCode.Escape)) {
        if(!pause.activeInHierarchy){
          GetComponent<AudioSource>().PlayOneShot(select);
          pause.SetActive(true);
          
          // Time.timeScale is global, so 0 stops time-scaled physics and waits. Player input is
          // cut separately by disabling each PlayerController.
          Time.timeScale = 0;
          for(int i=0; i<GetComponent<SystemManager>().GetPlayers().Length; i++) {
            GetComponent<SystemManager>().GetPlayers()[i].GetComponent<PlayerController>().enabled = false;
          }
        } else {
          pause.SetActive(false);
          Time.timeScale = 1;
          for(int i=0; i<GetComponent<SystemManager>().GetPlayers().Length; i++) {
            GetComponent<SystemManager>().GetPlayers()[i].GetComponent<PlayerController>().enabled = true;
          }
        }
      }
    }

    if(controls.activeInHierarchy) {
      if(Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape)) {
          controls.SetActive(false);
          pause.SetActive(true);
      }
    }

    if(options.activeInHierarchy) {
      if(Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape)) {
          options.SetActive(false);
          pause.SetActive(true);
          // Selection goes back to the EventSystem's first selected object, so controller
          // navigation has a target once the options panel closes.
          EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
      }
    }
  }

  public void Resume() {
    pause.SetActive(false);
    Time.timeScale = 1;
    for(int i=0; i<GetComponent<SystemManager>().GetPlayers().Length; i++) {
      GetComponent<SystemManager>().GetPlayers()[i].GetComponent<PlayerController>().enabled = true;
    }
  }

  public void Options() {
    options.SetActive(true);
    pause.SetActive(false);
    EventSystem.current.SetSelectedGameObject(musicToggle.gameObject);
  }

  public void Controls() {
    controls.SetActive(true);
    pause.SetActive(false);
  }

  public void Quit() {
    // Normal time is restored before loading because timeScale carries across scene loads. With
    // playerAmount "2" the scene loaded is level_select_2.
    Time.timeScale = 1;
    SceneManager.LoadScene("level_select_" + GetComponent<SystemManager>().playerAmount);
  }

  public void MusicVolume() {
    GetComponent<AudioSource>().PlayOneShot(select);
    // While the toggle is off the slider value is not applied, so the music stays at 0 until the
    // toggle is turned back on.
    if(musicToggle.isOn)
      musicManager.GetComponent<AudioSource>().volume = musicSlider.value;
  }

  public void MusicToggle() {
    musicManager.GetComponent<AudioSource>().volume = (musicToggle.isOn) ? musicSlider.value : 0;
  }

  public void SFXVolume() {
    GetComponent<AudioSource>().PlayOneShot(select);
    if(sfxToggle.isOn) {
      for(int i=0; i<sfxGenerators.Length; i++) {
        sfxGenerators[i].volume = sfxSlider.value;
      }

      musicManager.GetComponent<MusicManager>().SetSFXVolume(sfxSlider.value);
    }
  }

  public void SFXToggle() {
    for(int i=0; i<sfxGenerators.Length; i++) {
      sfxGenerators[i].volume = (sfxToggle.isOn) ? sfxSlider.value : 0;
    }

    musicManager.GetComponent<MusicManager>().SetSFXVolume((sfxToggle.isOn) ? sfxSlider.value : 0);
  }
}
