/*
 * Mouth attach point that destroys what it eats. Before the base attach runs, it picks the eat
 * item's type name, or "Eat" for any other item. It uses that name both as the particle to play
 * and as the sound played when the item is destroyed.
 */
using UnityEngine;

public class AnimalMouseAttachPoint : DestoryItemAttachPoint
{

    /// <summary>
    /// 吃东西粒子
    /// </summary>
    [SerializeField]
    private ParticlePlayer particlePlayer;

    #region Attach&Dettach

    protected override void AttachItem(IAttachable attachable)
    {
        string particleName = "Eat";
        RPMEatItem eatItem = attachable as RPMEatItem;
        if (eatItem != null)
        {
            particleName = eatItem.Type.ToString();
        }

        destroySound = particleName;

        PlayEatParticle(particleName);

        base.AttachItem(attachable);
    }

    #endregion

    /// <summary>
    /// 播放吃东西的粒子
    /// </summary>
    /// <param name="name"></param>
    private void PlayEatParticle(string name)
    {
        if (particlePlayer != null)
        {
            particlePlayer.SetParent(transform);
            particlePlayer.Play(name);
        }
    }
}
