/*
 * A MonoBehaviour whose Start and Update hooks are both empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class Matchine : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
