/*
 * Carries the counter slot, console seat and seat side reserved in the queue state through the
 * buy, game and leave states.
 */
using UnityEngine;

public class IndexData
{
    public int buyIndex;
    public int seatIndex;
    public int seatDir;
}
