using UnityEngine;

/// <summary>
/// Needs at least one child; reactivates it every frame a touch lasts.
/// </summary>
public class ActivateLoading : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Detecta se o usuário tocou na tela
        if (Input.touchCount > 0)
        {
            // Ativa o primeiro filho deste objeto
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
