/*
 * Keeps sprites in a doubly linked list threaded through each sprite's own prev and next fields,
 * so a sprite can belong to only one list at a time. Update walks from head to tail. Draw walks in
 * either direction depending on DrawOrder, which defaults to newest first. Add and Remove maintain
 * Count.
 */
using System;
using System.Drawing;

namespace Aurora
{
	public class SpriteList
	{
		#region Sprite Draw Order
		public enum SpriteDrawOrder
		{
			OldDrawnFirst,
			NewDrawnFirst,
		}
		#endregion

		protected Sprite head;
		protected Sprite tail;
		private int count;
		private SpriteDrawOrder drawOrder;

		public SpriteList()
		{
			this.drawOrder = SpriteDrawOrder.NewDrawnFirst;
		}

		public SpriteDrawOrder DrawOrder
		{
			get { return this.drawOrder; }
			set { this.drawOrder = value; }
		}

		#region Update Method
		public virtual void Update()
		{
			for (Sprite s = this.head; s != null; s = s.next)
				s.Update();
		}
		#endregion

		#region Draw Method
		public void Draw(Graphics g)
		{
			Sprite temp;
			Sprite nextToDraw = null;
			switch (this.DrawOrder)
			{
				case SpriteDrawOrder.NewDrawnFirst:
					for (temp = this.tail; temp != null; temp = nextToDraw)
					{
						nextToDraw = temp.prev;
						temp.Draw(g);
					}
					break;
				case SpriteDrawOrder.OldDrawnFirst:
					for (temp = this.head; temp != null; temp = nextToDraw)
					{
						nextToDraw = temp.next;
						temp.Draw(g);
					}
					break;
			}
		}
		#endregion

		#region List Methods
		public int Count
		{
			get { return this.count; }
		}
		public void Add(Sprite node)
		{
			if (this.head == null)
			{
				this.head = node;
				node.prev = null;
			}
			else
			{
				node.prev = this.tail;
				node.prev.next = node;
			}
			this.tail = node;
			node.next = null;
			this.count++;
		}
		/// <summary>
		/// Assumes the node is in this list. A middle node is unlinked through its neighbours, and
		/// its own links are left as they were.
		/// </summary>
		public void Remove(Sprite node)
		{
			if (node == this.head)
			{
				this.head = node.next;
				if (this.head != null) this.head.prev = null;
				else this.tail = null;
			}
			else if (node == this.tail)
			{
				this.tail = node.prev;
				this.tail.next = null;
			}
			else
			{
				node.prev.next = node.next;
				node.next.prev = node.prev;
			}
			this.count--;
		}
		public void Reset()
		{
			// Drops only the ends; the sprites keep their old links.
			this.head = this.tail = null;
			this.count = 0;
		}

		/// <summary>
		/// Walks from the head, so a lookup takes index steps; out-of-range indices throw before
		/// the walk starts.
		/// </summary>
		public Sprite this[int index]
		{
			get
			{
				Sprite node = this.head;
				int i = 0;
				if (index < 0 || index >= this.Count)
					throw new ArgumentOutOfRangeException();
				while (i != index)
				{
					node = node.next;
					i++;
				}
				return node;
			}
		}
		#endregion
	}
}
