/*
 * Loads command definitions from a text asset once, at construction, and exposes them as a list of
 * CommandData, each holding a name and its MovesNode entries. Each non-blank line not starting
 * with '#' becomes one command. The line is split on '|': the first field is the command name, and
 * each later field is split on ',' into a move name followed by its node strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class Command_List  {

	public class MovesNode
	{
		//moves related
		private string move_name;

		private List<string> m_Nodes = new List<string>();


		public MovesNode() {}

		public string MoveName
		{
			get { return move_name; }
			set { move_name = value; }
		}//Movename

		public List<string> GetMoveNodeList
		{
			get { return m_Nodes; }
		}//GetMoveNodeList

		public void AddMoveNode(string str)
		{
			m_Nodes.Add(str);
		}//AddMoveNode
    }//MovesNode

    public class CommandData
    {
		private string command_name;
		private List<MovesNode> MovesList = new List<MovesNode>();

		public CommandData() {}

		public string CommandName
    	{
			get{ return command_name;	}
			set{ command_name = value;	}
    	}//CommandName

		public List<MovesNode> CommandMoves
		{	
			get { return MovesList; }
		}//CommandMoves

		public void AddCommandMoves(MovesNode tmp)
		{
			MovesList.Add(tmp);
		}//AddCommandMoves
    }//CommandData


    private List<CommandData> m_commands = new List<CommandData>();

	public Command_List(){ ReadAndLoadCommandListData(); }

	public List<CommandData> CommandList
	{
		get	{ return m_commands; }
	}//CommandList

	private void ReadAndLoadCommandListData()
	{		        
		TextAsset _commandListdata = (TextAsset)AssetBundles.LoadResource("data/commandList_items", null, typeof(TextAsset));            
		// Trim below strips any trailing '\r', so files with CRLF line endings also parse.
		string[] _commandListEntries = _commandListdata.text.Split('\n');
		foreach (string _commandListEntry in _commandListEntries)
		{
			string _commandListline = _commandListEntry.Trim();
			if (!string.IsNullOrEmpty(_commandListline) && !_commandListline.StartsWith("#"))
			{
				CommandData tmpData = new CommandData();
			
			    // For example, "Jab|Punch,A,B|Kick" gives command "Jab" with move Punch (nodes A,
			    // B) and move Kick (no nodes). A line without '|' gives a command with no moves.
			    string[] _commandLists = _commandListline.Split('|');
				
				tmpData.CommandName = _commandLists[0];

				for(int i = 1; i < _commandLists.Length; i++)
				{
					MovesNode tmp = new MovesNode();
					// Fields are not trimmed individually, so spaces around '|' or ',' stay in
					// names and nodes.
					string[] _moveNodeLists = _commandLists[i].Split(',');

					tmp.MoveName = _moveNodeLists[0];

					for(int j = 1; j < _moveNodeLists.Length; j++)
						tmp.AddMoveNode(_moveNodeLists[j]);
					
					tmpData.AddCommandMoves(tmp);
				}//for
				
				m_commands.Add(tmpData);
            }
	    }
    }//ReadAndLoadCommandListData
}
