/*
 * Tracks finished tutorials and per-tutorial progress numbers, and converts both to and from one
 * comma-separated string. The parameterless constructor leaves both collections null, so
 * Deserialize or the two-argument constructor must run before PassTutorial or Serialize.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.dice.legends.model.ftue
{
	public class TutorialState : ITutorialState
	{
		public TutorialState() {}
		public TutorialState(IEnumerable<string> passedTutorials, IDictionary<string, int> activeTutorialState)
		{
			PassedTutorials = passedTutorials;
			ActiveTutorialState = activeTutorialState;
		}

		public IEnumerable<string> PassedTutorials { get; private set; }

		public IDictionary<string, int> ActiveTutorialState { get; private set; }

		public void PassTutorial(string tutorialName)
		{
			// Copies into a new list when the sequence isn't already a List (an array is copied
			// too, as it can't grow). Re-passing a name adds a duplicate.
			var tutorials = PassedTutorials as List<string> ?? PassedTutorials.ToList();
			tutorials.Add(tutorialName);
			PassedTutorials = tutorials;
			// Passing a tutorial also drops its progress entry.
			ActiveTutorialState.Remove(tutorialName);
		}

		public void Deserialize(string data)
		{
			PassedTutorials = new List<string>();
			ActiveTutorialState = new Dictionary<string, int>();

			if (string.IsNullOrEmpty(data))
			{
				return;
			}

			var list = new List<string>();
			// A bare name is a passed tutorial, name:number is progress, and parts with more
			// colons are skipped; a repeated progress name or a non-numeric number throws.
			var tuples = data.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Split(':')).ToList();
			foreach (var tuple in tuples)
			{
				switch (tuple.Length)
				{
					case 0:
						Debug.LogError("Empty tutorial name");
						break;
					case 1:
						list.Add(tuple[0]);
						break;
					case 2:
						ActiveTutorialState.Add(tuple[0], int.Parse(tuple[1]));
						break;
					default:
						break;
				}
			}
			PassedTutorials = list;
		}

		public string Serialize()
		{
			// Example: passed a,b with progress c=2 gives "a,b,c:2"; when either side is empty a
			// stray comma remains, which RemoveEmptyEntries drops on reading.
			return string.Join(",", PassedTutorials.ToArray()) + "," +
			       string.Join(",", ActiveTutorialState.Select(s => s.Key + ":" + s.Value).ToArray());
		}
	}
}
