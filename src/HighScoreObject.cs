/*
 * Plain data holder for one leaderboard entry: name, time, rank and timestamp.
 */
using System;

public class HighScoreObject
{
    public string _id;
    public string __v;
    public string username;
    public string time;
    public int rank;
    public DateTime datetime;

}
