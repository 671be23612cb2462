namespace A {
	
	/// <summary>
	/// A token read by ZAR: its text and kind. The kind is settable, as for the other tokens of
	/// this part.
	/// </summary>
	internal class OAR {
		
		private string text;
		
		private VAR type;
		
		public OAR(string text, VAR type) {
			this.text = text;
			this.type = type;
		}
		
		public string Text {
			get {
				return text;
			}
		}
		
		public VAR Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}
	}
}
