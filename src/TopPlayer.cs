using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranks the first four seats of BaseTable.listPlayer by score, highest first. Every helper
/// rebuilds that order on each call, and the others read off the top player, top bot, lowest player
/// and score gaps.
/// </summary>
public class TopPlayer
{
    public TopPlayer()
    {
    }

    public static List<Player> listTopPlayer()
    {
        Player playerTmp;
        List<Player> dataList = new List<Player>();
        for (int i = 0; i < 4; i++)
        {
            dataList.Add(BaseTable.listPlayer[i]);
        }
        // Exchange sort: after pass i, position i holds the highest remaining score.
        for (int i = 0; i < 3; i++)
        {
            for (int j = i + 1; j < 4; j++)
            {
                if (dataList[i].score < dataList[j].score)
                {
                    playerTmp = dataList[i];
                    dataList[i] = dataList[j];
                    dataList[j] = playerTmp;
                }
            }

        }
        return dataList;
    }
    public static Player topBotPlayer()
    {
        // If the top player is not a bot, the second place is returned without checking that it is
        // a bot.
        if (listTopPlayer()[0].isBot)
        {
            return listTopPlayer()[0];
        }
        else
        {
            return listTopPlayer()[1];
        }
    }

    public static Player topPlayer()
    {
        return listTopPlayer()[0];
    }

    public static Player chickenPlayer()
    {
        return listTopPlayer()[3];
    }

    public static int topMorechicken()
    {
        List<Player> data = TopPlayer.listTopPlayer();
        // Gap between the highest and the lowest score, never negative.
        return data[0].score - data[3].score;
    }

    public static int moreTopBot()
    {
        if(BaseTable.listPlayer == null || BaseTable.listPlayer.Count == 0)
        {
            return 0;
        }
        // Score of seat 0 minus the top bot's score; an empty or null seat list gives 0.
        return BaseTable.listPlayer[0].score - topBotPlayer().score;
    }
}
