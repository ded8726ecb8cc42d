/*
 * Manages the pile of unopened order letters. Each announced order spawns a pooled letter at a
 * random position and angle and starts the notification. A letter leaves the pile when it is
 * opened, or when its order is completed first. The notification stops once the pile is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class OrderLettersUI : SingletonBehaviour<OrderLettersUI>
{
    [Header("Settings")]
    public float rotationMin;
    public float rotationMax;
    public Vector2 spawnMin;
    public Vector2 spawnMax;
    
    [Header("References")]
    public OrderLetter orderPrefab;
    public AlphaLooper letterNotification;
    
    [Header("State")]
    public List<OrderLetter> activeLetters = new List<OrderLetter>();
    
    protected override void OnDestroying() { }
    
    protected override void OnEnabling() { }
    
    protected override void OnInitialize()
    {
        GameEvents.Get().onOrderAnnounced += OnOrderAnnounced;
        GameEvents.Get().onOrderCompleted += OnOrderCompleted;
    }

    public void SetNotificationEnabled(bool enabled)
    {
        letterNotification.gameObject.SetActive(enabled);
    }
    
    private void OnOrderCompleted(OrderState orderState)
    {
        foreach (OrderLetter letter in activeLetters)
        {
            // Orders are matched with ==, and only the first matching letter is removed.
            if (letter.order == orderState.Order)
            {
                activeLetters.Remove(letter);
                Transition.Unpop(letter);
                if (activeLetters.Count == 0)
                {
                    letterNotification.Stop();
                }
                // Returning straight after Remove ends the foreach before it advances. This avoids
                // the exception that List enumeration throws once the list has been modified.
                return;
            }
        }
    }

    private void OnOrderAnnounced(OrderState orderState)
    {
        OrderLetter newActive = Pool.get<OrderLetter>(transform, orderPrefab);

        newActive.Setup(orderState.Order);
        // Making the letter the first sibling puts it behind the letters already shown, since
        // Unity UI draws later siblings on top.
        newActive.transform.SetAsFirstSibling();
        newActive.transform.localPosition = Randomg.Range(spawnMin, spawnMax);
        newActive.transform.localEulerAngles = new Vector3(0, 0, Randomg.Range(rotationMin, rotationMax));
        
        activeLetters.Add(newActive);
        letterNotification.Play();
    }

    public void OpenLetter(OrderLetter openingLetter)
    {
        activeLetters.Remove(openingLetter);
        Transition.Unpop(openingLetter);
        
        // The letter is removed from the pile before the preview opens, so a later completion of
        // the same order finds no letter to remove.
        SigningUI.Get().PreviewOrder(openingLetter.order);
        
        if (activeLetters.Count == 0)
        {
            letterNotification.Stop();
        }

        LoggedEvents.Get().AddEvent(new PlayerAction_OrderOpened(openingLetter.order));
    }
}
