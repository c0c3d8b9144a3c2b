/*
 * Logs the current and previous room indexes when a room transition starts and again when it
 * finishes.
 */
using UnityEngine;

public class RoomsEventsExample : MonoBehaviour
{
    public void StartedRoomTransition(int currentRoom, int previousRoom)
    {
        Debug.LogFormat("Started Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom);
    }

    public void FinishedRoomTransition(int currentRoom, int previousRoom)
    {
        Debug.LogFormat("Finished Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom);
    }
}
