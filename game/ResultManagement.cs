/*
 * Scores a hand held as SFS arrays of card objects that carry CARD_SUIT and CARD_VALUE.
 * resultFinalCount walks the groups and uses isPureLife and isParseLife to decide whether the hand
 * qualifies. It then excuses groups that are sequences or sets and sums the rest with
 * countOfGroup. In the joker checks, cards whose value equals the cut card's value, or is 15 or
 * 16, act as jokers and score nothing. sortGroup orders cards by value for the sequence checks.
 */
using System.Collections;
using UnityEngine;
using Sfs2X.Entities.Data;
using System;

public class ResultManagement : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        ISFSArray group = new SFSArray();
        ISFSObject c1 = new SFSObject();
        c1.PutInt("CARD_SUIT", 4);
        c1.PutInt("CARD_VALUE", 5);
        group.AddSFSObject(c1);
        ISFSObject c2 = new SFSObject();
        c2.PutInt("CARD_SUIT", 3);
        c2.PutInt("CARD_VALUE", 5);
        group.AddSFSObject(c2);

        ISFSObject c3 = new SFSObject();
        c3.PutInt("CARD_SUIT", 4);
        c3.PutInt("CARD_VALUE",15);
        group.AddSFSObject(c3);

        ISFSObject c4 = new SFSObject();
        c4.PutInt("CARD_SUIT", 3);
        c4.PutInt("CARD_VALUE", 8);
        group.AddSFSObject(c4);
    }

    /// <summary>
    /// A pure sequence needs at least three cards of one suit with consecutive values after
    /// sorting. Example: values 12, 13, 14 pass; 2, 3, 4 with a 14 also pass because a trailing 14
    /// is skipped when the lowest card is 2.
    /// </summary>
    public bool isPureLife(ISFSArray group)
    {
        if (group.Count < 3)
        {
            return false;
        }
        ISFSObject c1 = group.GetSFSObject(0);
        for (int i = 1; i < group.Count; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            if (c1.GetInt("CARD_SUIT") != cx.GetInt("CARD_SUIT"))
            {
                return false;
            }
        }

        // With two or more cards sortGroup returns a new array, so only the local reference is
        // reordered and the caller's group keeps its order.
        group = sortGroup(group);

        ISFSObject cs = group.GetSFSObject(0);
        int v1 = cs.GetInt("CARD_VALUE");
        ISFSObject cl = group.GetSFSObject(group.Count-1);
        int vi = cl.GetInt("CARD_VALUE");
        int i2 = group.Count;
        // When the sorted run starts at 2 and ends at 14, the 14 is left out of the step check so
        // it can sit below the 2.
        if (v1 == 2 && vi==14) {
            i2--;
        }

        // Each card must be exactly one above the last. Example: 5, 6, 7 pass, while 5, 5, 6 fails
        // at the second 5, so a duplicate value breaks the run.
        for (int i = 1; i < i2; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            if (v1 + 1 == cx.GetInt("CARD_VALUE"))
            {
                v1++;
            }
            else {
                return false;
            }
        }
        return true;
    }

    public bool isParseLife(ISFSArray group, ISFSObject cutCard)
    {
        if (group.Count < 3)
        {
            return false;
        }
        // Cards that match the cut card's value, or are valued 15 or 16, go to jokers, and all
        // other cards must form the run.
        ISFSArray jokers = new SFSArray();
        ISFSArray others = new SFSArray();
        int cutValue = cutCard.GetInt("CARD_VALUE");
        int value = 0;
        for (int i = 0; i < group.Count; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            value = cx.GetInt("CARD_VALUE");
            if (value == cutValue || value ==15 || value==16)
            {
                jokers.AddSFSObject(cx);
            }
            else {
                others.AddSFSObject(cx);
            }
        }

        // At least one joker is required, so a run of plain cards passes only through isPureLife.
        if (jokers.Count == 0)
        {
            return false;
        }

        ISFSObject c1 = null;
        if (others.Count > 0) {
            c1 = others.GetSFSObject(0);
        }
        
        // When others is empty c1 stays null, but then this loop does not run.
        for (int i = 1; i < others.Count; i++)
        {
            ISFSObject cx = others.GetSFSObject(i);
            if (c1.GetInt("CARD_SUIT") != cx.GetInt("CARD_SUIT"))
            {
                return false;
            }
        }

        others = sortGroup(others);

        // With fewer than two plain cards, x1 and xi stay 0, the trim below cannot apply and the
        // step loop does not run, so any such group of three or more with a joker passes.
        int x1 = 0;
        int xi = 0;
        if (others.Count > 1) {
            ISFSObject cs = others.GetSFSObject(0);
            x1 = cs.GetInt("CARD_VALUE");
            ISFSObject cl = others.GetSFSObject(others.Count - 1);
            xi = cl.GetInt("CARD_VALUE");
        }
        
        int i2 = others.Count;
        // A trailing 14 is left out when the lowest plain card is close enough to 2 for the jokers
        // to bridge the gap. Example: plain 3, 4, 14 with one joker gives 3 <= 3, so only 3 and 4
        // are checked.
        if (x1 <= 2+jokers.Count && xi==14)
        {
            i2--;
        }

        // A gap spends one joker: x1 advances and i-- retries the same card. Example: 4, 6, 7 with
        // one joker: 6 misses 5, the joker becomes 5, then 6 and 7 match. Leftover jokers are
        // allowed.
        for (int i = 1; i < i2; i++)
        {
            ISFSObject cx = others.GetSFSObject(i);
            if (x1 + 1 == cx.GetInt("CARD_VALUE"))
            {
                x1++;
            }
            else if(jokers.Count>0)
            {
                jokers.RemoveElementAt(0);
                x1++;
                i--;
            }else{
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// A set is three or four cards of one value, each in a different suit.
    /// </summary>
    public bool isSet(ISFSArray group)
    {
        if (group.Count < 3 || group.Count>4)
        {
            return false;
        }
        // Every pair is compared, so no two cards may share a suit. The cut value and 15 or 16 get
        // no special handling here.
        for (int i = 0; i < group.Count; i++)
        {
            ISFSObject c1 = group.GetSFSObject(i);
            for (int j = i + 1; j < group.Count; j++)
            {
                ISFSObject cj = group.GetSFSObject(j);
                if (c1.GetInt("CARD_SUIT") == cj.GetInt("CARD_SUIT"))
                {
                    return false;
                }
            }
        }

        ISFSObject c2 = group.GetSFSObject(0);
        for (int i = 1; i < group.Count; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            if (c2.GetInt("CARD_VALUE") != cx.GetInt("CARD_VALUE"))
            {
                return false;
            }
        }
        return true;
    }

    public bool isParseSet(ISFSArray group, ISFSObject cutCard)
    {
        if (group.Count < 3 || group.Count > 4)
        {
            return false;
        }
        ISFSArray jokers = new SFSArray();
        ISFSArray others = new SFSArray();
        int cutValue = cutCard.GetInt("CARD_VALUE");
        int value = 0;
        for (int i = 0; i < group.Count; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            value = cx.GetInt("CARD_VALUE");
            if (value == cutValue || value == 15 || value == 16)
            {
                jokers.AddSFSObject(cx);
            }
            else
            {
                others.AddSFSObject(cx);
            }
        }

        if (jokers.Count == 0)
        {
            return false;
        }

        // Only the plain cards need distinct suits and one shared value, and the jokers fill the
        // other places. Example: two 7s of different suits plus a joker pass.
        for(int i =0;i<others.Count;i++){
            ISFSObject ci = others.GetSFSObject(i);
            for (int j = i + 1; j < others.Count; j++)
            {
                ISFSObject cj = others.GetSFSObject(j);
                if (ci.GetInt("CARD_SUIT") == cj.GetInt("CARD_SUIT"))
                {
                    return false;
                }
            }
        }

        ISFSObject c2 = others.GetSFSObject(0);
        for (int i = 1; i < others.Count; i++)
        {
            ISFSObject cx = others.GetSFSObject(i);
            if (c2.GetInt("CARD_VALUE") != cx.GetInt("CARD_VALUE"))
            {
                return false;
            }
        }
        return true;
    }

    public int countOfGroup(ISFSArray group, ISFSObject cutCard) {
        ISFSArray others = new SFSArray();
        int cutValue = cutCard.GetInt("CARD_VALUE");
        int value = 0;
        for (int i = 0; i < group.Count; i++)
        {
            ISFSObject cx = group.GetSFSObject(i);
            value = cx.GetInt("CARD_VALUE");
            if (value == cutValue || value == 15 || value == 16)
            {
                continue;
            }
            else
            {
                others.AddSFSObject(cx);
            }
        }
        // Jokers were skipped above. Values above 9 score 10 and the rest score their face value.
        // Example: 5, 12 and a cut-value card give 5 + 10 = 15.
        int resul = 0;
        for (int j = 0; j < others.Count; j++)
        {
            ISFSObject cx = others.GetSFSObject(j);
            value = cx.GetInt("CARD_VALUE");
            resul += value>9 ? 10 : value;
        }
        return resul;
    }

    //Custom
    public ISFSArray sortGroup(ISFSArray data)
    {
        // Null or fewer than two cards come back as the same array. Otherwise a new array is
        // built.
        if (data == null || data.Count < 2) {
            return data;
        }

        ArrayList arr = new ArrayList();
        arr.Add(data.GetSFSObject(0));

        int value = 0;
        for (int i = 1; i < data.Count; i++)
        {
            ISFSObject cx = data.GetSFSObject(i);
            value = cx.GetInt("CARD_VALUE");
            int j = 0;
            // Each card goes in front of the first card whose value is equal or higher, so ties
            // end up in reverse arrival order. Example: 9, 3, 9 gives 3, then the second 9, then
            // the first.
            for (; j < arr.Count; j++)
            {
                ISFSObject cj = (ISFSObject)arr[j];
                if (value <= cj.GetInt("CARD_VALUE"))
                {
                    arr.Insert(j,cx);
                    break;
                }
            }
            // j reaching the end means no card was equal or higher, so the card goes last.
            if (j == arr.Count)
            {
                    arr.Add(cx);
            }
        }

        ISFSArray resul = new SFSArray();
        for (int i = 0; i < arr.Count; i++) {
            resul.AddSFSObject((ISFSObject)arr[i]);
        }
        return resul;

               
    }

    /// <summary>
    /// Points for a hand. Groups are only excused when the hand has a pure sequence and at least
    /// two sequences in all. Otherwise every group is counted.
    /// </summary>
    public int resultFinalCount(ISFSArray groups,ISFSObject cutCard)
    {
        int result = 0;
        int countPureLife = 0;
        int countParseLife = 0;
        // A pure group is not also tested as a joker sequence, so each group adds to at most one
        // count.
        for (int j = 0; j < groups.Count; j++)
        {
            ISFSArray g = groups.GetSFSArray(j);
            if (isPureLife(g))
            {
                // A long pure sequence counts once for every full three cards. Example: six cards
                // count as two.
                countPureLife += g.Count / 3;
            }
            else if (isParseLife(g, cutCard))
            {
                countParseLife++;
            }
        }

        // A six-card pure sequence counts as two, so on its own it meets this condition.
        if (countPureLife > 0 && countPureLife + countParseLife > 1)
        {
            // Groups that are sequences or sets, with or without jokers, score nothing. Sets are
            // excused here but do not help the hand qualify.
            for (int j = 0; j < groups.Count; j++)
            {
                ISFSArray g = groups.GetSFSArray(j);
            
                if (isPureLife(g))
                {
                    continue;
                }
                if (isParseLife(g,cutCard))
                {
                    continue;
                }
                if (isSet(g))
                {
                    continue;
                }
                if (isParseSet(g,cutCard))
                {
                    continue;
                }
                result += countOfGroup(g,cutCard);
            }
        }else{
            // When the hand does not qualify, every group is scored, sequences and sets included,
            // and jokers still score 0 through countOfGroup.
            for (int j = 0; j < groups.Count; j++)
            {
                ISFSArray g = groups.GetSFSArray(j);
                result += countOfGroup(g, cutCard);
            }
        }
        return result;
    }
}
