// The start: runs the game from its main menu and takes the player's input.
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Start("mainMenu");
			Engine.Seconds(1f);
			return 0;
		}
	}
}
