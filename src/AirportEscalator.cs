/*
 * Carries an animal attached to this object's attach point toward targetMovePosition with a
 * DOTween move, with the animal's input detection off for the trip. A ride ends in one of two
 * ways. If the separate trigger component reports an animal entering it, the animal is detached
 * and set Idle. If the animal is dragged out through the UI, only the move and the subscription
 * are undone. The animal and city2Animal fields mark a ride in progress, and either ending clears
 * them.
 */
using UnityEngine;
using DG.Tweening;

public class AirportEscalator : RPMToggleAnimation
{
    private AttachPoint attachPoint;

    [SerializeField]
    private Transform targetMovePosition;

    [SerializeField]
    private float moveSpeed = 2;

    [SerializeField]
    private AirportEscalatorDisableCollider disableAnimalCollider;

    private RPMItem animal;
    private City2Animal city2Animal;

    private void Start()
    {
        attachPoint = GetComponent<AttachPoint>();
        disableAnimalCollider.AnimalEnteredDisableCollider += OnAnimalEnteredDisableCollider;

        if (attachPoint != null)
        {
            attachPoint.OnAttach += OnAttach;
        }
    }

    private void OnDestroy()
    {
        // Gives input back to an animal still riding when the escalator is destroyed.
        if(animal != null)
        {
            OnDragAnimalFromUI();
        }
    }

    //自动运送动物
    private void OnAttach()
    {
        animal = attachPoint.AttachedObject as RPMItem;

        animal.ToggleInputDetection(false);
        animal.transform.DOMove(targetMovePosition.position, moveSpeed);

        city2Animal = animal.GetComponent<City2Animal>();
        city2Animal.OnDragAnimalFromUI += OnDragAnimalFromUI;
    }
    //运送完成
    private void MoveComplete()
    {
        if (animal != null)
        {
            animal.transform.DOKill();

            attachPoint.TryLeave(attachPoint.AttachedObject);
            animal.ToggleInputDetection(true);
            DisableAnimal(city2Animal);
            city2Animal.OnDragAnimalFromUI -= OnDragAnimalFromUI;
            city2Animal = null;
            animal = null;
        }
    }
    //到达目的地
    private void OnAnimalEnteredDisableCollider()
    {
        MoveComplete();
    }

    //告诉动物不要动了
    private void DisableAnimal(City2Animal city2Animal)
    {
        city2Animal.AnimalFSMHelper.SetTransitionStateID(City2AnimalState.Idle);
    }

    //强制将动物拖出
    private void OnDragAnimalFromUI()
    {
        if(city2Animal != null)
        {
            if (animal != null)
            {
                animal.transform.DOKill();
            }
            city2Animal.RpmAnimal.ToggleInputDetection(true);
            city2Animal.OnDragAnimalFromUI -= OnDragAnimalFromUI;

            animal = null;
            city2Animal = null;
        }
    }
}
