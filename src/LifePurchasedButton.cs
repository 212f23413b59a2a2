/*
 * Declares no members of its own, so it behaves exactly like StudioButtonInteractable.
 */
using UnityEngine;
using Studio;

public class LifePurchasedButton : StudioButtonInteractable
{
}
