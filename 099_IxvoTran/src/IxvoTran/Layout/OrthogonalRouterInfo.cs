using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Options for orthogonal connector routing: costs, penalties, spacing and end directions.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class OrthogonalRouterInfo
	{
        // attribut ajouté le 17 juin 2008
        Direction direction;

        // type modifié le 17 juin 2008
        Orientation orientation;

        double penalty;

        int mode;

		double skipcost;

		double widenpenalty;

		double minportspacing;

		Size nodespacing;

        // ajout, le 11 septembre 2008
        private IxvoTran.Diagramming.Orientation sourceDirection, targetDirection;

		public OrthogonalRouterInfo()
		{
			// The default constructor sets skip cost 25, penalty 25, widen penalty 10, node
			// spacing 10 by 10, minimum port spacing 0.5, vertical orientation and either
			// direction.
			skipcost = 25;
			nodespacing = new Size(10.0, 10.0);
			minportspacing = 0.5;
			widenpenalty = 10.0;
			penalty = 25;
			orientation = Orientation.Vertical;

            // valeurs par défaut ajoutées le 17 juin 2008
            direction = Direction.Either;
            mode = 0;

        }

        //! \fn OrthogonalRouterInfo(double skipCost, Size nodeSpacing, double minPortSpacing, double widenPenalty, double penalty)
        /*!
         * \brief Construire les informations de dessin orthogonal
         * \param double Coût du saut
         * \param const Size& L'espacement d'un noeud
         * \param double Port d'espacement
         * \param double penalty élargissement
         * \param double pénalité
         */
        public OrthogonalRouterInfo(double skipCost, Size nodeSpacing, double minPortSpacing, double widenPenalty, double penalties)
        {
            minportspacing = minPortSpacing;
            skipcost = skipCost;
            nodespacing = nodeSpacing;
            widenpenalty = widenPenalty;
            penalty = penalties;
            mode = 0;
        }

        // ajout, le 25 juin 2008
        // ajout, le 17 juin 2008
        public Direction Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }

		public Orientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}

		public double Penalty
		{
			get
			{
				return penalty;
			}
			set
			{
				penalty = value;
			}
		}

		/// <summary>
		/// Mode is only stored here; both constructors set it to 0.
		/// </summary>
		public int Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		/// <summary>
		/// Skip cost is stored as given; no range is enforced.
		/// </summary>
		public double SkipCost // Coût du poid
		{
			get
			{
				return skipcost;
			}
			set
			{
				skipcost = value;
			}
		}

		public double WidenPenalty
		{
			get
			{
				return widenpenalty;
			}
			set
			{
				widenpenalty = value;
			}
		}
        // ajout, le 17 juin 2008
        public double MinPortSpacing
        {
            get
            {
                return minportspacing;
            }
            set
            {
                minportspacing = value;
            }
        }

        // ajout, le 17 juin 2008
		public Size NodeSpacing
		{
			get
			{
				return nodespacing;
			}
			set
			{
				nodespacing = value;
			}
        }

        // ajout, le 11 septembre 2008
        public IxvoTran.Diagramming.Orientation SourceDirection
        {
            get { return this.sourceDirection; }
            set { this.sourceDirection = value; }
        }

        public IxvoTran.Diagramming.Orientation TargetDirection
        {
            get { return this.targetDirection; }
            set { this.targetDirection = value; }
        }
	}
}
