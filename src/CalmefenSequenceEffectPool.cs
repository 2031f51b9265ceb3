using SelleNo;
using UnityEngine;

/// <summary>
/// Pool of effect sequences that return to the pool when playback completes.
/// </summary>
public class CalmefenSequenceEffectPool : PoolAttribute<CalmefenSequencePlayer>
{
    public override void OnReturnedToPool(CalmefenSequencePlayer player)
    {
        player.Stop();
        player.gameObject.SetActive(false);
    }

    public override void OnFetchedFromPool(CalmefenSequencePlayer player)
    {
        player.gameObject.SetActive(true);
    }

    /// <summary>
    /// The default Quaternion is all zeros rather than identity, so an orientation left at it places
    /// the effect unrotated.
    /// </summary>
    public CalmefenSequencePlayer PlayEffectAt(Vector3 pPosition, Quaternion pOrientation = default(Quaternion))
    {
        var player = Fetch();
        player.transform.position = pPosition;
        player.transform.rotation = pOrientation.Equals(default(Quaternion)) ? Quaternion.identity : pOrientation;
        // Stopping first clears any state left over from the last use before it plays again.
        player.Stop();
        player.Play(() =>
                    {
                        ReturnToPool(player);
                    });
        return player;
    }
}
