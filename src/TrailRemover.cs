/*
 * Returns its object to ReusingManager two seconds after StartRemoveTrail is called, measured in
 * scaled game time.
 */
using UnityEngine;

public class TrailRemover : MonoBehaviour
{
    public void StartRemoveTrail()
    {
        Invoke("RemoveTrail", 2f);
    }

    private void RemoveTrail()
    {
        ReusingManager.Despawn(gameObject);
    }
}
