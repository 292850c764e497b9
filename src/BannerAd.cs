using UnityEngine;

public class BannerAd : MonoBehaviour
{
    public void DestroyBanner()
    {
        Destroy(gameObject);
    }
}
