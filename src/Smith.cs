/*
 * Holds one hireable smith: purchase price and salary, per-task skill levels, tried-out and bought
 * flags, and normal and ill portraits, all set once by the constructor.
 */
using UnityEngine;

public class Smith
{
    public string name;
    public bool bought = false;
    public bool triedOut = false;
    public int type;
    public int price;
    public int salary;
    public int smithLevel;
    public int oreLevel;
    public int woodLevel;
    public int meltLevel;
    public int grindLevel;
    public Sprite portrait;
    public Sprite illPortrait;
    
    /// <summary>
    /// Level arguments arrive in the order smith, ore, melt, grind, wood, so woodLevel takes the
    /// last level argument rather than following oreLevel.
    /// </summary>
    public Smith(string n, int type, int price, int salary, int smithl, int orel, int meltl, int grindl, int wl, Sprite portr, Sprite illPortr)
    {
        this.name = n;
        this.type = type;
        this.price = price;
        this.salary = salary;
        this.smithLevel = smithl;
        this.oreLevel = orel;
        this.meltLevel = meltl;
        this.grindLevel = grindl;
        this.woodLevel = wl;
        this.portrait = portr;
        this.illPortrait = illPortr;
    }
}
