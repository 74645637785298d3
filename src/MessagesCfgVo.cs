using System.Collections.Generic;

/// <summary>
/// predefineMessage lists the ids of the quick texts (local table message_text) offered at the table.
/// </summary>
public class MessagesCfgVo
{
	public List<int> predefineMessage;
}
