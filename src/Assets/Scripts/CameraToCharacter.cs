/*
 * Snaps this object onto the target's position each frame while locked, or while timer is still
 * above zero.
 */
using UnityEngine;

public class CameraToCharacter : MonoBehaviour
{

    public GameObject target;
    public bool locked;
    public float timer;

    void Start()
    {
        locked = true;
    }

    void Update()
    {
        if (locked || timer > 0)
        {
            transform.position = target.transform.position;
            timer -= Time.deltaTime;
        }
    }

}
