using UnityEngine;

public class HideLogo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Leaves the logo visible for about 0.1 s before deactivating it.
        Invoke("HideLogoAfter", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void HideLogoAfter()
    {
        this.gameObject.SetActive(false);        
    }
}
