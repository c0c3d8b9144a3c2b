/*
 * Loads the scene whose name is passed in, through Application.LoadLevel.
 */
using UnityEngine;

public class LoadExamples : MonoBehaviour {

    public void LoadExample(string level)
    {
        Application.LoadLevel(level);
    }
}
