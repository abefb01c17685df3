using UnityEngine;

/// <summary>
/// Both callbacks are empty, so the component does nothing at runtime.
/// </summary>
public class TestCompression : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
