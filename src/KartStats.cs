/*
 * The constructor fills a fixed table of twelve karts with Power, Weight, Grip and Price, indexed
 * by kart number. Kart 0 is the free 5/5/5 base. Karts 1, 2 and 3 cost 250 and lead in Power,
 * Weight and Grip in that order; karts 4 to 6 at 350 and 8 to 10 at 500 repeat that order. Kart 7
 * (400) and kart 11 (700) are balanced.
 */
using UnityEngine;

public class KartStats : MonoBehaviour
{
    public Kart[] Karts;

    public KartStats()
    {
        Karts = new Kart[12];

        Karts[0].Power = 5;
        Karts[0].Weight = 5;
        Karts[0].Grip = 5;
        Karts[0].Price = 0;

        Karts[7].Power = 7;
        Karts[7].Weight = 7;
        Karts[7].Grip = 7;
        Karts[7].Price = 400;

        Karts[11].Power = 9;
        Karts[11].Weight = 9;
        Karts[11].Grip = 9;
        Karts[11].Price = 700;

        Karts[3].Power = 4;
        Karts[3].Weight = 4;
        Karts[3].Grip = 7;
        Karts[3].Price = 250;

        Karts[6].Power = 5;
        Karts[6].Weight = 5;
        Karts[6].Grip = 8;
        Karts[6].Price = 350;

        Karts[10].Power = 7;
        Karts[10].Weight = 7;
        Karts[10].Grip = 10;
        Karts[10].Price = 500;

        Karts[1].Power = 7;
        Karts[1].Weight = 4;
        Karts[1].Grip = 4;
        Karts[1].Price = 250;

        Karts[4].Power = 8;
        Karts[4].Weight = 5;
        Karts[4].Grip = 5;
        Karts[4].Price = 350;

        Karts[8].Power = 10;
        Karts[8].Weight = 7;
        Karts[8].Grip = 7;
        Karts[8].Price = 500;

        Karts[2].Power = 5;
        Karts[2].Weight = 7;
        Karts[2].Grip = 4;
        Karts[2].Price = 250;

        Karts[5].Power = 6;
        Karts[5].Weight = 8;
        Karts[5].Grip = 5;
        Karts[5].Price = 350;

        Karts[9].Power = 8;
        Karts[9].Weight = 10;
        Karts[9].Grip = 7;
        Karts[9].Price = 500;
    }

    /// <summary>
    /// Kart is a value type, so each assignment through Karts[i] writes into the array element
    /// itself, while a copied element can change without affecting the table.
    /// </summary>
    public struct Kart
    {
        public int Power;
        public int Weight;
        public int Grip;
        public int Price;
    }
	    
}
