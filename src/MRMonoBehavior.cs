/*
 * Schedules a delegate's method by name on this same component.
 */
using UnityEngine;


public class MRMonoBehavior : MonoBehaviour
{
    public delegate void Task();

    public void Invoke(Task task, float time)
    {
        base.Invoke(task.Method.Name, time);
    }
}
