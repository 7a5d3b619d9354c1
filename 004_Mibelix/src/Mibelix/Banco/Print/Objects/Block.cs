/*
 * Collects, in order, the printable objects of a named block: tables, spacers, headers, images,
 * text and page breaks. It also holds visibility, tree and parent flags. Between StartRegion and
 * EndRegion, every object added through AddBlockObject receives the same generated region id,
 * which groups those objects. Page breaks close any open region and are added without an id.
 */
using System;
using System.Collections.Generic;

using Mibelix.Banco.Print.Drawing;

namespace Mibelix.Banco.Print.Objects
{
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  public class Block : IBlock
  {
    /// <summary>
    /// Objects stay in the order they were added, and that order is the order of the block's
    /// content.
    /// </summary>
    internal List<BlockObject> blockObjects = new List<BlockObject> ();
    private readonly string m_Id = null;
    private string m_Name = "";
    private string currentRegionId = null;
    private bool m_Visible = true;
    private bool m_ShowInTree = true;
    private string m_ParentId = null;
    private bool m_RequiresActiveChildren = false;
    private int m_StartPage = 0;

    public Block(string name, string id)
    {
      this.StartPage = 0;
      this.Name = name;
      this.m_Id = id;
    }

    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }
    public virtual string Id
    {
      get { return m_Id; }
    }

    public virtual string ParentId
    {
      get { return m_ParentId; }
      set { m_ParentId = value; }
    }
    
    public virtual bool Visible
    {
      get { return m_Visible; }
      set { m_Visible = value; }
    }
    
    public virtual bool ShowInTree
    {
      get { return m_ShowInTree; }
      set { m_ShowInTree = value; }
    }

    public virtual bool RequiresActiveChildren
    {
      get { return m_RequiresActiveChildren; }
      set { m_RequiresActiveChildren = value; }
    }

    internal int StartPage
    {
      get { return m_StartPage; }
      set { m_StartPage = value; }
    }

    public void StartRegion()
    {
      // Format "N" gives 32 hex digits without hyphens. Calling StartRegion again without
      // EndRegion starts a fresh group with a new id.
      currentRegionId = Guid.NewGuid().ToString("N");
    }

    public void EndRegion()
    {
      currentRegionId = null;
    }

    public void AddPageBreak()
    {
      // Closing the region here stops objects after the break from sharing an id with objects
      // before it.
      currentRegionId = null;
      blockObjects.Add(new PageBreakObject());
    }

    public void AddTable(Table table)
    {
      AddBlockObject(new TableObject(table));
    }

    public void AddSpacer(int style)
    {
      AddBlockObject(new SpacerObject(style));
    }

    public void AddHeader(int style, String text, String text2)
    {
      AddBlockObject(new HeaderObject(style, text, text2));
    }

    public void AddImages(int style, Pictures pics)
    {
      AddBlockObject(new ImageObject(style, pics));
    }

    public void AddText(int style, String text)
    {
      AddBlockObject(new TextObject(style, text));
    }

    internal bool HasImageObject
    {
      get
      {
        // Linear scan that stops at the first ImageObject found.
        foreach (BlockObject bobj in blockObjects)
        {
          if (bobj is ImageObject)
            return true;
        }
        return false;
      }
    }

    internal void AddBlockObject(BlockObject bobj)
    {
      // Outside a region the object's Id is left as it was.
      if (currentRegionId != null)
        bobj.Id = currentRegionId;
      blockObjects.Add(bobj);
    }
  }
}
