/*
 * Component exposing a ChangeKey method that takes a result string.
 */
using UnityEngine;

public class CloudIOS : MonoBehaviour
{
    public void ChangeKey(string result)
    {
    }
}
