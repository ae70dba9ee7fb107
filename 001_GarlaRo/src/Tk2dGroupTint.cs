/*
 * Binds the generic ColorGroup and GroupTint to tk2d sprites: colors are read and written through
 * each sprite's color, and the tint builds its group over its own GameObject.
 */
using UnityEngine;

public class Tk2dColorGroup:ColorGroup<tk2dBaseSprite>
{
	public Tk2dColorGroup(GameObject container):base(container)
	{
	
	}
	
	override protected void setColor(tk2dBaseSprite widget,Color c)
	{
		widget.color=c;
	}
	
	override protected Color getColor(tk2dBaseSprite widget)
	{
		return widget.color;
	}
}

public class Tk2dGroupTint:GroupTint<tk2dBaseSprite>
{
	override protected ColorGroup<tk2dBaseSprite> createGroup()
	{
		return new Tk2dColorGroup(this.gameObject);
	}
}
