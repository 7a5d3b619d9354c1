/*
 * Event data carrying a current block index and the total block count.
 */
using System;

namespace Mibelix.Banco.Print
{
	internal class CreatePagesEventsArgs: EventArgs
	{
		public int CurrentBlock;
		public int CountBlocks;

		public CreatePagesEventsArgs(int curBlock, int blocks)
		{
			CurrentBlock = curBlock;
			CountBlocks = blocks;
		}
	}
}
