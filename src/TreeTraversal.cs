/// <summary>
/// Any node type can be visited, one node per call.
/// </summary>
public delegate void TreeVisitor<TNode>(TNode nodeData);
