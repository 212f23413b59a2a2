/*
 * Spawns particle effects for popped bubbles and bombs. Bubble bursts come from a pool that Start
 * fills with 20 copies. GetBubbleBurstParticle hands out the first inactive copy and grows the
 * pool by one when none is free, so a copy is reused only after something sets it inactive again.
 * Bomb effects are created fresh on each call and returned to the caller.
 */
using Studio;
using System.Collections.Generic;
using UnityEngine;
 
public class BubblePfxSpawner : StudioSingletonScene<BubblePfxSpawner>
{
    [SerializeField]
    private GameObject bubbleBurstParticle;
    [SerializeField]
    private GameObject bombBurstParticle;
    [SerializeField]
    private Color[] bubbleBurstColors;
    [SerializeField]
    private Gradient[] bubbleBurstGradient;
 
    List<GameObject> bubbleBurstParticleList = new List<GameObject>();
 
    private void Start()
    {
        // Pre-warms the pool. Whether these copies start inactive depends on the prefab, and only
        // inactive ones are handed out.
        for (int i = 0; i < 20; i++)
        {
            var item = Instantiate(bubbleBurstParticle);
            item.transform.SetParent(transform,true);
            bubbleBurstParticleList.Add(item);
        }
    }
 
    public GameObject SpawnBombParticleEffect(Vector3 spawnPosition)
    {
        GameObject bombParticleEffect = Instantiate(bombBurstParticle, spawnPosition, Quaternion.identity);
        bombParticleEffect.transform.SetParent(transform, true);
        bombParticleEffect.transform.position = spawnPosition;
        bombParticleEffect.SetActive(true);
        return bombParticleEffect;
    }
 
    /// <summary>
    /// index selects an entry from both bubbleBurstColors and bubbleBurstGradient, so it must be in
    /// range for both arrays.
    /// </summary>
    public void SpawnColoredParticleEffect(int index,Vector3 spawnPosition)
    {
        var pfx = GetBubbleBurstParticle(spawnPosition);
        var attachedParticleSystem = pfx.GetComponent<ParticleSystem>();
 
        attachedParticleSystem.startColor = bubbleBurstColors[index];
 
        // colorOverLifetime is a module view of the particle system, so assigning its color writes
        // through to the system.
        var pfxColorOverTime = attachedParticleSystem.colorOverLifetime;
        pfxColorOverTime.color = bubbleBurstGradient[index];
        attachedParticleSystem.Play();
    }
 
    /// <summary>
    /// Scans the pool in order for the first inactive item. When all are active it creates,
    /// registers and returns a new one.
    /// </summary>
    GameObject GetBubbleBurstParticle(Vector3 spawnPosition)
    {
        foreach (var item in bubbleBurstParticleList)
        {
            if(!item.activeSelf)
            {                
                item.transform.position = spawnPosition;
                item.SetActive(true);
                return item;
            }
        }
 
        var pfx = Instantiate(bubbleBurstParticle, spawnPosition, Quaternion.identity);
        pfx.transform.SetParent(transform, true);
        pfx.transform.position = spawnPosition;
        bubbleBurstParticleList.Add(pfx);        
        pfx.SetActive(true);
        return pfx;
    }
}
