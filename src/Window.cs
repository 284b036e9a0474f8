/*
 * Window variant of Interactable that cannot be scavenged while its linked door is still closed.
 * After a successful scavenge, it plays shard particles over its collider area.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Window : Interactable
{
    [SerializeField] Interactable door;
    [SerializeField] GameObject windowShardsPrefab;

    public override bool Interact(Item tool)
    {
        // With no door assigned, the window is never locked.
        if (door != null && !door.Open)
        {
            UI.Instance.ShowFadingMessage("No access, door locked!", FadingMessage.MessageType.Negative);
            return false;
        }

        // A refused scavenge (already open, wrong tool, a minigame started) counts nothing.
        if (!base.Interact(tool))
        {
            return false;
        }

        if (windowShardsPrefab != null)
        {
            // Shards spawn at the window's position with z set to -0.1. The particle shape is
            // scaled to the box collider's size so the shards cover the window.
            Vector3 spawnPosition = new Vector3(transform.position.x, transform.position.y, -0.1f);
            ParticleSystem shards = Instantiate(windowShardsPrefab, spawnPosition, transform.rotation).GetComponent<ParticleSystem>();
            BoxCollider2D coll = GetComponent<BoxCollider2D>();
            Vector2 colliderScale = new Vector2(coll.size.x, coll.size.y);
            var shape = shards.shape;
            shape.scale = colliderScale;
            shards.Play();
        }

        // Records the scavenge against the train's current station.
        AchievementManager.ScavengedCity(Train.Instance.CurrentPlayerStation.StationName);
        return true;
    }
}
