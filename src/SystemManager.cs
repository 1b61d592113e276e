/*
 * Runs one match. Players are held in place until the intro transition finishes, then released,
 * and pausing is allowed. Each reported death counts the living players; when one remains, GameEnd
 * waits, uses the winner's colour for the exit transition and stores the winner message. After the
 * exit transition, Update shows the winner text and a kills summary for each player. Any player's
 * jump button then loads the level select scene for the same player count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SystemManager : MonoBehaviour {
  GameObject[] players;
  public float transitionDelay;
  string tempWinner;
  public Text winnerText;
  public Text descriptText;
  public string playerAmount;
  bool playing;
  public AudioClip fanfare;

  void Awake() {
    // Collected in Awake, so the array exists before any Start runs and before PauseBehavior reads
    // it through GetPlayers.
    players = GameObject.FindGameObjectsWithTag("Player");
  }

  // Use this for initialization
  void Start () {
    playing = false;
    GetComponent<PauseBehavior>().enabled = false;
    for(int i=0; i<players.Length; i++) {
      // FreezePosition and disabled controllers hold players still during the intro. Update swaps
      // this for FreezeRotation once the transition ends.
      players[i].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
      players[i].GetComponent<PlayerController>().enabled = false;
      // Starting j at i+1 visits each pair once, so players pass through one another. For 3
      // players the pairs are 0-1, 0-2 and 1-2.
      for(int j=(i+1); j<players.Length; j++) {
        Physics2D.IgnoreCollision(
          players[i].GetComponent<PolygonCollider2D>(),
          players[j].GetComponent<PolygonCollider2D>()
        );
      }
    }

    GetComponent<Transition>().TransitionIn(Color.black);
  }

  public void DeathHappened() {
    //check if Only one player is living before game
    int count = 0;
    GameObject winner = null;
    for(int i=0; i<players.Length; i++) {
      // winner ends up as the last living player in array order. It is only the match winner when
      // count is 1.
      if(!players[i].GetComponent<PlayerController>().GetDead()) {
        count++;
        winner = players[i];
      }
    }

    if(count == 1) {
      StartCoroutine("GameEnd", winner);
      GetComponent<PauseBehavior>().enabled = false;
      GameObject.FindGameObjectWithTag("MusicManager").GetComponent<AudioSource>().volume = 0;
      // The source is halved while the fanfare plays; Update doubles it back after the exit
      // transition.
      GetComponent<AudioSource>().volume /= 2;
      GetComponent<AudioSource>().PlayOneShot(fanfare);
    }

    // Runs on every death that leaves someone alive.
    if(winner != null) {
      winner.GetComponent<AudioBehavior>().playDie();
    }
  }

  IEnumerator GameEnd(GameObject winner) {
    yield return new WaitForSeconds(transitionDelay);

    for(int i=0; i<players.Length; i++) {
      players[i].GetComponent<Death>().DestroyText();
    }

    switch(winner.GetComponent<ControlManager>().GetColor()) {
      case "Green":
        GetComponent<Transition>().TransitionOut(new Color32(101,252,79,255));
        tempWinner = "Green Player Won!";
        // winner colors on exit
        break;
      case "Red":
        GetComponent<Transition>().TransitionOut(new Color32(253,77,79,255));
        tempWinner = "Red Player Won!";
        break;
      case "Blue":
        GetComponent<Transition>().TransitionOut(new Color32(76,188,252,255));
        tempWinner = "Blue Player Won!";
        break;
      case "Purple":
        GetComponent<Transition>().TransitionOut(new Color32(162,77,252,255));
        tempWinner = "Purple Player Won!";
        break;
      default:
        Debug.Log("ERROR: winner not defined.");
        break;
    }
  }

  // Update is called once per frame
  void Update () {
    // playing makes this release run once, on the first frame after the intro transition reports
    // finished.
    if(!playing && GetComponent<Transition>().GetInFinished()) {
      playing = true;
      for(int i=0; i<players.Length; i++) {
        players[i].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        players[i].GetComponent<PlayerController>().enabled = true;
      }
      GetComponent<PauseBehavior>().enabled = true;
    }

    // The winnerText prefab's text must start empty. The field is then replaced by an instance
    // holding tempWinner, so this block runs once. MusicVolume restores the music that
    // DeathHappened muted, if the music toggle is on.
    if(GetComponent<Transition>().GetOutFinished() && winnerText.text == string.Empty) {
      GetComponent<PauseBehavior>().MusicVolume();
      GetComponent<AudioSource>().volume *= 2;
      winnerText = Instantiate(winnerText, GameObject.FindGameObjectWithTag("GameCanvas").GetComponent<RectTransform>(), false);
      winnerText.text = tempWinner;

      for(int i=0; i<players.Length; i++) {
        Text tempText;
        tempText = Instantiate(descriptText, GameObject.FindGameObjectWithTag("GameCanvas").GetComponent<RectTransform>(), false);
        // 32/9 is twice 16/9, so this is the visible width of a 16:9 view split into players+1
        // gaps. With orthographicSize 5 and 2 players the offset is 160/27, about 5.93.
        float offset = (Camera.main.orthographicSize * 32) / (9 * (players.Length + 1));
        tempText.transform.position += new Vector3(offset * i, 0, 0);
        tempText.text = players[i].GetComponent<ControlManager>().GetColor() + "\nKills: " + players[i].GetComponent<PlayerController>().GetKills();
      }
    }
    if(winnerText.text != string.Empty) {
      bool pressed = false;
      for(int i=0; i<players.Length; i++) {
        if(!pressed) {
          // Once one player's button is found held, the rest are not read. GetKey also counts a
          // button that is still held from before.
          pressed = Input.GetKey(players[i].GetComponent<ControlManager>().JumpButton());
        }
      }
      
      if(pressed) {
        SceneManager.LoadScene("level_select_" + playerAmount);
      }
    }
  }

  public GameObject[] GetPlayers() {
    return players;
  }
}
