/*
 * At initialization, fills each display slot with an item from a randomly drawn generator, then
 * points that generator at the matching spawn position. Each touch with stock plays the base
 * animation and, 1.5 s later, generates an item from a random active generator and lowers the
 * stock; eatable items add a unit back when destroyed. With no stock left, a touch shakes the
 * empty hint instead.
 */
using System;
using System.Collections.Generic;
using ZenvoRix;
using DG.Tweening;
using UnityEngine;

public class VendingMachine : RPMTouchPlayAnimation
{
    [SerializeField]
    Transform[] slots;

    [SerializeField]
    Transform[] spawnPositions;
    [SerializeField]
    List<RPMItemGenerator> generators;

    [SerializeField]
    Transform emptyHintTransform;

    /// <summary>
    /// Remaining stock; each dispense lowers it and each destroyed eatable item raises it.
    /// </summary>
    [SerializeField]
    int totalAmount = 20;

    RPMItemGenerator[] activeGenerators;

    protected override void DoInitialize()
    {
        base.DoInitialize();
        ChooseRandomGenerator();
    }

    void OnDestroy()
    {
        emptyHintTransform.DOKill();
    }

    void ChooseRandomGenerator()
    {
        RandomList<RPMItemGenerator> randomGenerators = new RandomList<RPMItemGenerator>(generators);
        // slots and spawnPositions are read with the same index, so spawnPositions needs at least
        // as many entries as slots.
        activeGenerators = new RPMItemGenerator[slots.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            RPMItemGenerator generator = randomGenerators.GetAny();
            generator.SetSpawnPosition(slots[i]);
            RPMItem item = generator.DoGenerate(true, false);
            // The display item has physics off and cannot be dragged, so it stays in its slot.
            item.DisablePhysics(true);
            item.ToggleDrag(false);
            generator.SetSpawnPosition(spawnPositions[i]);
            activeGenerators[i] = generator;
        }
    }

    protected override void DoTouchInteract()
    {
        if (totalAmount > 0)
        {
            base.DoTouchInteract();
            // The stock is checked now but lowered only when TryGenerate runs after the delay.
            Invoke("TryGenerate", 1.5f);
        }
        else
        {
            ShowEmptyHint();
        }
    }

    void TryGenerate()
    {
        totalAmount--;
        RPMItem item = activeGenerators[UnityEngine.Random.Range(0, activeGenerators.Length)].DoGenerate(true, true);
        item.EnablePhysics();

        // The cast result converts to bool through Unity's object check, so only RPMEatItem items
        // are tracked.
        if (item as RPMEatItem)
        {
            item.OnItemDestroyed += OnItemDestroyed;
        }
    }

    void ShowEmptyHint()
    {
        if (emptyHintTransform != null)
        {
            emptyHintTransform.DOKill();
            // Four Yoyo loops of 0.05 s move to local x 0.2 and back twice in 0.2 s, ending where
            // the shake started.
            emptyHintTransform.DOLocalMoveX(0.2f, 0.05f).SetLoops(4, LoopType.Yoyo);
        }
    }

    void OnItemDestroyed()
    {
        // Returns the unit taken in TryGenerate once an eatable item is destroyed.
        totalAmount++;
    }
}
