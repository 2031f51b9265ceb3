/*
 * Pools traffic, toggling it active on fetch and return and giving each fetched instance a
 * reference back to this pool.
 */
using UnityEngine;

public class TrafficPool : PoolAttribute<Traffic>
{
    [SerializeField]
    Color[] possibleTintColors = new Color[1];

    public float slowSpeed;
    public float fastSpeed;

    public override void OnReturnedToPool(Traffic pTraffic)
    {
        pTraffic.gameObject.SetActive(false);
    }

    public override void OnFetchedFromPool(Traffic pTraffic)
    {
        pTraffic.gameObject.SetActive(true);
        pTraffic.pool = this;
    }


    protected override Traffic Create()
    {
        // Each new instance gets one random tint, which it keeps for its lifetime because
        // recycling skips Create.
        Traffic TC = base.Create();
        var tintColor = possibleTintColors[Random.Range(0, possibleTintColors.Length)];
        foreach(var mat in TC.tintMaterials)
            mat.SetColor("_TintColor", tintColor);

        return TC;
    }
}
