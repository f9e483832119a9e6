/*
 * Picks items at random with chances proportional to their weights, using its own System.Random.
 */
using System;
using System.Collections.Generic;

public class WeightedRandomSelector<T>
{
    private readonly List<(T item, float weight)> itemsWithWeights = new();
    private readonly Random random = new();
    private float totalWeight;

    public void AddItem(T item, float weight)
    {
        itemsWithWeights.Add((item, weight));
        totalWeight += weight;
    }

    /// <summary>
    /// Walks the running sum until it reaches the draw: with weights 5, 3 and 2, a draw of 6.2
    /// stops at 8, the second item. An empty list throws.
    /// </summary>
    public T GetRandomItem()
    {
        float randomValue = (float)random.NextDouble() * totalWeight;
        float cumulativeWeight = 0;

        foreach (var (item, weight) in itemsWithWeights)
        {
            cumulativeWeight += weight;

            if (randomValue <= cumulativeWeight)
            {
                return item;
            }
        }

        // На всякий случай, если не нашли значения в пределах
        return itemsWithWeights[^1].item;
    }
}
