using UnityEngine;

/// <summary>
/// Has no behaviour; empty Start and Update only.
/// </summary>
public class ToolSwitch : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
