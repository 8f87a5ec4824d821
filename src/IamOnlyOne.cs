/*
 * Keeps the first instance alive and immediately destroys any later duplicate object.
 */
using UnityEngine;

public class IamOnlyOne : MonoBehaviour
{
    private static IamOnlyOne Instance;
    void Awake()
    {
        if (Instance != null)
            DestroyImmediate(gameObject);
        else
            Instance = this;
    }
}
