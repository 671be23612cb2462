namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how the interior of a closed path is filled. 
	/// </summary>
	/// <remarks>
	/// Using the <see cref="Winding"/> constant does not fill regions that do not have an enclosed area. 
	/// Also, self-intersecting portions of a path will not be filled. This allows complex shapes to be 
	/// filled. Only the outermost portion of the path will be filled. If the <see cref="Alternate"/> 
	/// constant is used, only the outermost portion of the path will be filled, and all segments of the path 
	/// that cross another segment of the path will stop filling.
	/// </remarks>
	public enum FillMode
	{
		/// <summary>
		/// Determines whether a point is in the fill region by drawing a ray from that point to infinity in any 
		/// direction and counting the number of path segments within the given shape that the ray crosses. 
		/// If this number is odd, the point is inside. If even, the point is outside.
		/// </summary>
		Alternate,

		/// <summary>
		/// Determines whether a point is in the fill region by drawing a ray from that point to infinity in any 
		/// direction and then examining the places where a segment of the shape crosses the ray. Starting with a 
		/// count of 0, add one each time a segment crosses the ray from left to right and subtract one each time a 
		/// path segment crosses the ray from right to left. After counting the crossings, if the result is 0, 
		/// then the point is outside the path. Otherwise, it is inside.
		/// </summary>
		Winding,
	}
}
