/*
 * Holds a shader array assigned in the inspector, with no behaviour.
 */
using UnityEngine;

public class ShadersList : MonoBehaviour
{
    public Shader[] list;
}
