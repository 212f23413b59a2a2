/*
 * Invokes each non-null UnityEvent in the list, in array order, every time the object is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallUnityActions : MonoBehaviour
{
    public UnityEvent[] eventList;

    void OnEnable()
    {
        if (this != null && eventList != null)
            foreach (var item in eventList)
            {
                if(item != null)
                    item.Invoke();
            }
    }
}
