// Stand-in of the game server: the cards (a shoe of two decks with a printed joker each), as the client reads them, and the hand count by the rules of the client's ResultManagement.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Server
{
	// One card of the shoe. On the wire (ToSFSObject): CARD_RESOURCE_VALUE (utf, the sprite name:
	// suit letter C/D/H/S, or J for a printed joker, then the rank in two digits with the ace as
	// "01", e.g. "H05", "S01", "J01"), CARD_SUIT (int: 1 C, 2 D, 3 H, 4 S, 5 joker), CARD_VALUE
	// (int: 2..10, 11 J, 12 Q, 13 K, 14 ace; printed jokers 15 and 16) and CARD_INDEX (utf, "1" to
	// "106", unique in the shoe; the client leaves cards without one out of the groups it sends).
	internal sealed class Card
	{
		private const string Suits = "CDHSJ";

		private Card(int index, char suit, int value)
		{
			Index = index.ToString(System.Globalization.CultureInfo.InvariantCulture);
			Suit = suit;
			Value = value;
			int rank = suit == 'J' ? value - 14 : value == 14 ? 1 : value;
			Resource = suit + rank.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
		}

		internal string Index { get; }
		internal char Suit { get; }
		internal int Value { get; }
		internal string Resource { get; }

		internal int SuitNumber
		{
			get { return Suits.IndexOf(Suit) + 1; }
		}

		// Printed jokers, and every card of the cut joker's value.
		internal bool IsJoker(int cutValue)
		{
			return Value == 15 || Value == 16 || Value == cutValue;
		}

		// What the card counts in a hand: 2..9 their value, tens, faces and aces 10, jokers 0.
		internal int Points(int cutValue)
		{
			return IsJoker(cutValue) ? 0 : Value > 9 ? 10 : Value;
		}

		internal ISFSObject ToSFSObject()
		{
			ISFSObject card = new SFSObject();
			card.PutUtfString(TableKeys.CARD_RESOURCE_VALUE, Resource);
			card.PutInt(TableKeys.CARD_SUIT, SuitNumber);
			card.PutInt(TableKeys.CARD_VALUE, Value);
			card.PutUtfString(TableKeys.CARD_INDEX, Index);
			return card;
		}

		internal static ISFSArray ToSFSArray(IEnumerable<Card> cards)
		{
			ISFSArray array = new SFSArray();
			foreach (Card card in cards)
			{
				array.AddSFSObject(card.ToSFSObject());
			}
			return array;
		}

		// Two decks of 52 and a printed joker with each (values 15 and 16): 106 cards, shuffled.
		internal static List<Card> Shoe(Random random)
		{
			List<Card> cards = new List<Card>();
			for (int deck = 0; deck < 2; deck++)
			{
				AddDeck(cards);
				cards.Add(new Card(cards.Count + 1, 'J', 15 + deck));
			}
			Shuffle(cards, random);
			return cards;
		}

		// One deck of 52 without jokers, shuffled: the cut for seats draws from it, so no two
		// players cut the same card.
		internal static List<Card> Deck(Random random)
		{
			List<Card> cards = new List<Card>();
			AddDeck(cards);
			Shuffle(cards, random);
			return cards;
		}

		private static void AddDeck(List<Card> cards)
		{
			foreach (char suit in "CDHS")
			{
				for (int value = 2; value <= 14; value++)
				{
					cards.Add(new Card(cards.Count + 1, suit, value));
				}
			}
		}

		internal static void Shuffle(List<Card> cards, Random random)
		{
			for (int i = cards.Count - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				Card card = cards[i];
				cards[i] = cards[j];
				cards[j] = card;
			}
		}
	}

	// The count of a hand as the client's ResultManagement.resultFinalCount works it out (same
	// rules, same order), and the simple arrangement the robot plays with. It does not judge
	// whether a declaration is valid.
	internal static class HandCount
	{
		// The most a hand counts.
		internal const int Max = 80;

		// Groups are excused (pure or impure sequence, set or impure set) only when the hand has a
		// pure sequence and at least two sequences; otherwise every card counts. Capped at Max.
		internal static int Count(IList<List<Card>> groups, int cutValue)
		{
			int pure = 0;
			int impure = 0;
			foreach (List<Card> group in groups)
			{
				if (IsPureSequence(group))
				{
					pure += group.Count / 3;
				}
				else if (IsImpureSequence(group, cutValue))
				{
					impure++;
				}
			}
			bool excuse = pure > 0 && pure + impure > 1;
			int result = 0;
			foreach (List<Card> group in groups)
			{
				if (excuse && (IsPureSequence(group) || IsImpureSequence(group, cutValue) || IsSet(group) || IsImpureSet(group, cutValue)))
				{
					continue;
				}
				result += group.Sum(c => c.Points(cutValue));
			}
			return Math.Min(Max, result);
		}

		internal static bool IsPureSequence(List<Card> group)
		{
			if (group.Count < 3 || group.Any(c => c.SuitNumber != group[0].SuitNumber))
			{
				return false;
			}
			List<int> values = group.Select(c => c.Value).OrderBy(v => v).ToList();
			int end = values.Count;
			// An ace after a run that starts at 2 sits below the 2.
			if (values[0] == 2 && values[end - 1] == 14)
			{
				end--;
			}
			for (int i = 1; i < end; i++)
			{
				if (values[i] != values[0] + i)
				{
					return false;
				}
			}
			return true;
		}

		internal static bool IsImpureSequence(List<Card> group, int cutValue)
		{
			if (group.Count < 3)
			{
				return false;
			}
			int jokers = group.Count(c => c.IsJoker(cutValue));
			List<Card> rest = group.Where(c => !c.IsJoker(cutValue)).ToList();
			if (jokers == 0 || rest.Any(c => c.SuitNumber != rest[0].SuitNumber))
			{
				return false;
			}
			List<int> values = rest.Select(c => c.Value).OrderBy(v => v).ToList();
			if (values.Count < 2)
			{
				return true;
			}
			int end = values.Count;
			if (values[0] <= 2 + jokers && values[end - 1] == 14)
			{
				end--;
			}
			int expected = values[0];
			for (int i = 1; i < end; i++)
			{
				expected++;
				while (values[i] != expected && jokers > 0)
				{
					jokers--;
					expected++;
				}
				if (values[i] != expected)
				{
					return false;
				}
			}
			return true;
		}

		internal static bool IsSet(List<Card> group)
		{
			return group.Count >= 3 && group.Count <= 4
				&& group.Select(c => c.SuitNumber).Distinct().Count() == group.Count
				&& group.All(c => c.Value == group[0].Value);
		}

		internal static bool IsImpureSet(List<Card> group, int cutValue)
		{
			if (group.Count < 3 || group.Count > 4)
			{
				return false;
			}
			List<Card> rest = group.Where(c => !c.IsJoker(cutValue)).ToList();
			return rest.Count < group.Count
				&& rest.Select(c => c.SuitNumber).Distinct().Count() == rest.Count
				&& rest.All(c => c.Value == rest[0].Value);
		}

		// The robot's arrangement: pure sequences (longest first), then sets of three or four
		// suits, then its jokers, then the loose cards (last group, possibly empty). At most six
		// groups, as the client shows them.
		internal static List<List<Card>> Arrange(IEnumerable<Card> hand, int cutValue)
		{
			List<Card> left = hand.ToList();
			List<List<Card>> groups = new List<List<Card>>();
			List<Card> run;
			while ((run = LongestRun(left.Where(c => !c.IsJoker(cutValue)))) != null)
			{
				groups.Add(run);
				left.RemoveAll(run.Contains);
			}
			foreach (IGrouping<int, Card> same in left.Where(c => !c.IsJoker(cutValue)).GroupBy(c => c.Value).ToList())
			{
				List<Card> set = same.GroupBy(c => c.Suit).Select(g => g.First()).Take(4).ToList();
				if (set.Count >= 3)
				{
					groups.Add(set);
					left.RemoveAll(set.Contains);
				}
			}
			List<Card> jokers = left.Where(c => c.IsJoker(cutValue)).ToList();
			if (jokers.Count > 0)
			{
				groups.Add(jokers);
				left.RemoveAll(jokers.Contains);
			}
			while (groups.Count > 5)
			{
				left.AddRange(groups[groups.Count - 1]);
				groups.RemoveAt(groups.Count - 1);
			}
			groups.Add(left.OrderBy(c => c.Suit).ThenBy(c => c.Value).ToList());
			return groups;
		}

		// The longest run of three or more consecutive values in one suit (an ace may sit below
		// the 2), one card per value; null when there is none.
		private static List<Card> LongestRun(IEnumerable<Card> cards)
		{
			List<Card> best = null;
			foreach (IGrouping<char, Card> suit in cards.GroupBy(c => c.Suit))
			{
				Dictionary<int, Card> byValue = new Dictionary<int, Card>();
				foreach (Card card in suit)
				{
					byValue[card.Value] = card;
					if (card.Value == 14)
					{
						byValue[1] = card;
					}
				}
				for (int start = 1; start <= 12; start++)
				{
					List<Card> current = new List<Card>();
					for (int value = start; byValue.ContainsKey(value) && !current.Contains(byValue[value]); value++)
					{
						current.Add(byValue[value]);
					}
					if (current.Count >= 3 && (best == null || current.Count > best.Count))
					{
						best = current;
					}
				}
			}
			return best;
		}
	}
}
