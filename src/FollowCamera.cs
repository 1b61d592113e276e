/*
 * Frames every player with an orthographic camera. The view centre is the players' average
 * position clamped to the bounds, and the size is half the largest distance between any two
 * players, kept between minSize and maxSize. Start snaps straight to that framing, and FixedUpdate
 * repeats the same computation but eases size and position toward it, so the two copies must stay
 * alike.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

    public Transform[] players;
    public float minSize;
    public float maxSize;
    public float speed;
    public float leftBound;
    public float rightBound;
    public float upBound;
    public float downBound;

    void Start()
    {
        float playerAverageX = 0;
        float playerAverageY = 0;
        // Starting at minSize means the size never drops below it; e.g. players at (0,0) and (6,8)
        // are 10 apart, giving size 5 when minSize is 3 and maxSize is 8.
        float targetSize = minSize;
        for (int i = 0; i < players.Length; i++)
        {
            playerAverageX += players[i].position.x;
            playerAverageY += players[i].position.y;
            for (int j = i + 1; j < players.Length; j++)
            {
                Vector2 delta = new Vector2(players[i].position.x - players[j].position.x, players[i].position.y - players[j].position.y);
                if ((delta.magnitude / 2) > targetSize)
                {
                    targetSize = delta.magnitude / 2;
                    if (targetSize > maxSize) { targetSize = maxSize; }
                }
            }
        }
        playerAverageX /= players.Length;
        playerAverageY /= players.Length;
        if (playerAverageX < leftBound) { playerAverageX = leftBound; }
        if (playerAverageX > rightBound) { playerAverageX = rightBound; }
        if (playerAverageY > upBound) { playerAverageY = upBound; }
        if (playerAverageY < downBound) { playerAverageY = downBound; }

        this.transform.position = new Vector3(playerAverageX, playerAverageY, -10);
        GetComponent<Camera>().orthographicSize = targetSize;
    }

    void FixedUpdate()
    {
        float playerAverageX = 0;
        float playerAverageY = 0;
        float targetSize = minSize;
        for (int i = 0; i < players.Length; i++)
        {
            playerAverageX += players[i].position.x;
            playerAverageY += players[i].position.y;
            for (int j = i + 1; j < players.Length; j++)
            {
                Vector2 delta = new Vector2(players[i].position.x - players[j].position.x, players[i].position.y - players[j].position.y);
                if ((delta.magnitude / 2) > targetSize)
                {
                    targetSize = delta.magnitude / 2;
                    if (targetSize > maxSize) { targetSize = maxSize; }
                }
            }
        }
        playerAverageX /= players.Length;
        playerAverageY /= players.Length;
        if (playerAverageX < leftBound) { playerAverageX = leftBound; }
        if (playerAverageX > rightBound) { playerAverageX = rightBound; }
        if (playerAverageY > upBound) { playerAverageY = upBound; }
        if (playerAverageY < downBound) { playerAverageY = downBound; }

        // Moves the size a fixed 1/speed share of the remaining gap each physics step; speed 10
        // closes 10% of the gap per step.
        GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, targetSize, 1 / speed);

        Vector3 newPos = new Vector3(playerAverageX, playerAverageY, -10);
        // The position step is the gap divided by speed times the current size, so wider views
        // follow more slowly; e.g. a gap of 2 with speed 10 and size 5 moves 4% of the way.
        // Vector3.Lerp caps the step at 1.
        float dist = Vector2.Distance(newPos, transform.position) / (speed * GetComponent<Camera>().orthographicSize);
        this.transform.position = Vector3.Lerp(transform.position, newPos, dist);

    }

}
