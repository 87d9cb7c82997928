/// <summary>
/// Segment is a type parameter here, so any node type can be visited, one node per call.
/// </summary>
public delegate void TreeVisitor<Segment>(Segment nodeData);
