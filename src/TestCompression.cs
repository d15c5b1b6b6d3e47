using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// Empty component: Start and Update do nothing, so attaching it has no effect.
/// </summary>
public class TestCompression : MonoBehaviour {

    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
}
