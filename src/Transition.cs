/*
 * Plays screen wipes with one sprite block placed at the top-left corner of the camera view and
 * rotated 45 degrees. TransitionOut starts the block flat, and Update grows its height until it
 * covers the view, then reports finished. TransitionIn starts the block at full size and shrinks
 * it until it is destroyed. Both wipes step by speed each frame without deltaTime, so they keep
 * running while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Transition : MonoBehaviour {
  public float speed;
  public GameObject transitionBlock;

  GameObject currentBlock;
  private bool outStopped = false, outing = false;
  private bool inningStopped = false, inning = false;
  private float hypothenuse;

  // Use this for initialization
  void Start () {
    outStopped = false;
    outing = false;
    inning = false;
    inningStopped = false;
  }

  // Update is called once per frame
  void Update () {
    if(currentBlock != null && !outStopped && outing) {
      currentBlock.transform.localScale += new Vector3(0, speed, 0);
      if(currentBlock.transform.localScale.y > hypothenuse) {
        outStopped = true;
        outing = false;
      }
    } else if (currentBlock != null && inning) {
      currentBlock.transform.localScale -= new Vector3(0, speed, 0);
      // Stopping below speed rather than at zero keeps the next step from pushing the scale
      // negative.
      if(currentBlock.transform.localScale.y < speed){
        Destroy(currentBlock);
        inningStopped = true;
        inning = false;
      }
    }
  }

  public void TransitionOut(Color color) {
    outing = true;
    Vector3 upper = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1));
    Vector3 lower = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1));
    currentBlock = Instantiate(transitionBlock, upper, transform.rotation);
    currentBlock.GetComponent<SpriteRenderer>().color = color;
    currentBlock.transform.Rotate(0, 0, 45);
    // Twice the view diagonal, so the rotated block reaches past every corner. Corners at (-8.9,
    // 5) and (8.9, -5) give a diagonal near 20.4 and a length near 40.8.
    hypothenuse = 2*Mathf.Sqrt(Mathf.Pow(lower.x - upper.x, 2) + Mathf.Pow(lower.y - upper.y, 2));
    currentBlock.transform.localScale = new Vector3(hypothenuse, 0, 1);
  }

  public void TransitionIn(Color color) {
    inning = true;
    Vector3 upper = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 1));
    Vector3 lower = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1));
    currentBlock = Instantiate(transitionBlock, upper, transform.rotation);
    currentBlock.GetComponent<SpriteRenderer>().color = color;
    currentBlock.transform.Rotate(0, 0, 45);
    hypothenuse = 2*Mathf.Sqrt(Mathf.Pow(lower.x - upper.x, 2) + Mathf.Pow(lower.y - upper.y, 2));
    currentBlock.transform.localScale = new Vector3(hypothenuse, hypothenuse, 1);
  }

  public bool GetOutFinished() {
    return outStopped;
  }

  public bool GetInFinished() {
    return inningStopped;
  }
}
