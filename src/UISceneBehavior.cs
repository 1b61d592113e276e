/*
 * Handles the options panel in a menu scene. It has the same music and SFX volume handlers as
 * PauseBehavior but no pause panel or time control. Escape or joystick button 1 closes the panel
 * and returns selection to the EventSystem's first selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISceneBehavior : MonoBehaviour {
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
    musicManager = GameObject.FindGameObjectWithTag("MusicManager");
    musicSlider.value = musicManager.GetComponent<AudioSource>().volume;
    sfxSlider.value = musicManager.GetComponent<MusicManager>().GetSFXVolume();
  }
  
  // Update is called once per frame
  void Update () {
    if(options.activeInHierarchy) {
      if(Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape)) {
          options.SetActive(false);
          EventSystem.current.SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
      }
    }
  }

  public void Options() {
    options.SetActive(true);
    // Selecting the music toggle gives controller navigation a starting point inside the opened
    // panel.
    EventSystem.current.SetSelectedGameObject(musicToggle.gameObject);
  }

  public void MusicVolume() {
    GetComponent<AudioSource>().PlayOneShot(select);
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

      // The chosen level is also passed to the music manager's SetSFXVolume, but only while the
      // SFX toggle is on.
      musicManager.GetComponent<MusicManager>().SetSFXVolume(sfxSlider.value);
    }
  }

  public void SFXToggle() {
    for(int i=0; i<sfxGenerators.Length; i++) {
      sfxGenerators[i].volume = (sfxToggle.isOn) ? sfxSlider.value : 0;
    }

    // Turning the toggle off writes 0 to every listed source and to the music manager; turning it
    // on restores the slider value.
    musicManager.GetComponent<MusicManager>().SetSFXVolume((sfxToggle.isOn) ? sfxSlider.value : 0);
  }
}
