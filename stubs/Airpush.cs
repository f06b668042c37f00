// Stand-in for the Airpush ad service's component: it shows no ads and records what it was asked to do.
using UnityEngine;

public class Airpush : MonoBehaviour
{
    public bool bannerHidden;

    public bool wallShown;

    public virtual void hideBannerView()
    {
        bannerHidden = true;
    }

    public virtual void showWall()
    {
        wallShown = true;
    }
}
