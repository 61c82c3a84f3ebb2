/*
 * Restore button, hidden on Awake; OnClick asks InitIapBoard.Singlton to restore purchases.
 */
using UnityEngine;

public class IapRestore : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void OnClick()
    {
        Debug.Log("Restore Product");
        InitIapBoard.Singlton.Restore();
    }

}
