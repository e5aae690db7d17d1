/*
 * Counter that destroys whatever the player is holding and plays the trash sound; an empty-handed
 * interaction does nothing.
 */
using UnityEngine;

public class TrashCounter : BaseCounter
{
    public override void InteractE(Player player)
    {
        if (player.HaveKitchenObject())
        {
            player.GetKitchenObject().DestroySelf();
            
            // 音效
            AudioManager.Instance.PlaySound_Trash();
        }
    }

    
}
