/*
 * On start, gives two sprites randomly chosen names from the list, with different names whenever
 * it holds more than one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CafeSpritesMediator : MonoBehaviour
{
    public tk2dSprite spriteFirst;
    public tk2dSprite spriteSecond;
    public List<string> spriteNames = new List<string>();

    void Start()
    {
        var rand = new System.Random();
        var firstIndex = rand.Next(spriteNames.Count);
        int secondIndex;
        do
        {
            secondIndex = rand.Next(spriteNames.Count);
        } while (secondIndex == firstIndex && spriteNames.Count > 1);

        spriteFirst.SetSprite(spriteNames[firstIndex]);
        spriteSecond.SetSprite(spriteNames[secondIndex]);
    }
}
