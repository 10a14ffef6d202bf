/*
 * Moves the player one physics step at a time from the W, A, S and D keys, clamping the result to
 * a rectangle. Each held key calls NextPosition separately and writes the result back before the
 * next key is checked. Two held keys therefore combine their steps, and opposite keys cancel out.
 */
using UnityEngine;

public class PlayerMovementScript : MonoBehaviour
{
    #region Variables

    //set in inspector
    public int movementSpeed = 3;

    #region enums
    public enum Direction {
        Up,
        Down,
        Left,
        Right
    }
    #endregion
    #region Map Borders
    /// <summary>
    /// Half-extents of the playable area. x is kept within plus or minus mapWidth, and y within
    /// plus or minus mapHeight shifted up by 5, so 11 gives y from -6 to 16.
    /// </summary>
    public float mapHeight = 11;
    public float mapWidth = 21;
    #endregion Map Borders
    #endregion Variables

    #region Unity functions
    private void FixedUpdate() {

        if (Input.GetKey(KeyCode.W)) {
            gameObject.transform.position = NextPosition(gameObject.transform.position, Time.fixedDeltaTime, PlayerMovementScript.Direction.Up);
        }
        if (Input.GetKey(KeyCode.S)) {
            gameObject.transform.position = NextPosition(gameObject.transform.position, Time.fixedDeltaTime, PlayerMovementScript.Direction.Down);
        }
        if (Input.GetKey(KeyCode.A)) {
            gameObject.transform.position = NextPosition(gameObject.transform.position, Time.fixedDeltaTime, PlayerMovementScript.Direction.Left);
        }
        if (Input.GetKey(KeyCode.D)) {
            gameObject.transform.position = NextPosition(gameObject.transform.position, Time.fixedDeltaTime, PlayerMovementScript.Direction.Right);
        }
    }

    #endregion
    #region My functions
    /// <summary>
    /// Returns startPos moved movementSpeed * deltatime along one axis, or placed exactly on the
    /// border when the step would cross it; the other axes are left unchanged. With speed 3 and a
    /// 0.02 s step, each call moves 0.06 units.
    /// </summary>
    public Vector3 NextPosition(Vector3 startPos, float deltatime, Direction direction) {
        Vector3 EndPos = startPos;

        switch (direction) {
            case Direction.Up:
                if (EndPos.y + movementSpeed * deltatime > mapHeight + 5) {
                    EndPos.y = mapHeight + 5;
                } else {
                    EndPos.y += movementSpeed * deltatime;
                }
                break;
            case Direction.Down:
                if (EndPos.y - movementSpeed * deltatime < (mapHeight * (-1)) + 5) {
                    EndPos.y = (mapHeight * (-1)) + 5;
                } else {
                    EndPos.y -= movementSpeed * deltatime;
                }
                break;
            case Direction.Left:
                if (EndPos.x - movementSpeed * deltatime < (mapWidth * (-1))) {
                    EndPos.x = (mapWidth * (-1));
                } else {
                    EndPos.x -= movementSpeed * deltatime;
                }
                break;
            case Direction.Right:
                if (EndPos.x + movementSpeed * deltatime > mapWidth) {
                    EndPos.x = mapWidth;
                } else {
                    EndPos.x += movementSpeed * deltatime;
                }
                break;
        }

        return EndPos;
    }

    #endregion
}
