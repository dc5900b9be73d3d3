/*
 * Lists every ordering of an int array by recursive swapping, fixing one position per level and
 * swapping back afterwards, so the input ends unchanged.
 */
using System.Collections.Generic;

public class Combinations
{
    public List<int[]> GetPer(int[] list)
    {
        List<int[]> result = new List<int[]>();
        GetPer(list, 0, result);
        return result;
    }

    private static void GetPer(int[] list, int k, List<int[]> result)
    {
        // A length of 0 or 1 gives one copy; [1,2,3] gives 123, 132, 213, 231, 321, 312.
        if (k >= list.Length - 1)
        {
            result.Add((int[])list.Clone());
            return;
        }
        for (int i = k; i < list.Length; i++)
        {
            Swap(list, k, i);
            GetPer(list, k + 1, result);
            Swap(list, k, i);
        }
    }

    private static void Swap(int[] list, int a, int b)
    {
        int temp = list[a];
        list[a] = list[b];
        list[b] = temp;
    }
}
