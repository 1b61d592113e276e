/*
 * Plays the select clip on the AudioSource of the object tagged System whenever the EventSystem
 * selects this UI element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISFX : MonoBehaviour, ISelectHandler {
  private AudioSource source;
  public AudioClip select;

  private void Awake() {
    source = GameObject.FindGameObjectWithTag("System").GetComponent<AudioSource>();
  }

  public void OnSelect(BaseEventData eventData) {
    source.PlayOneShot(select);
  }
}
