namespace PritaNor.Blaise.Layout.Controls
{
    using PritaNor.Blaise.Layout.Expressions;
    using PritaNor.Blaise.Layout.Shared;
    using PritaNor.Blaise.Layout.Types;
    using Meta.ValueTypes;

    /// <summary>
    /// The class containing the singleresponse template to Blaise layout definitions
    /// </summary>
    public class DataValueTemplate : AutomaticPagePartTemplate
    {
        /// <summary>
        /// Gets the element name to which this type will be serialized.
        /// </summary>
        public const string ElementName = "DataValueTemplate";

        /// <summary>
        /// Used as the name of template 4 in DefaultName.
        /// </summary>
        internal const string RadioButtonListName = "RadioButtonList";
        /// <summary>
        /// Each answer list area gets this name, and the Arrangement parameter is added under the
        /// same name, so renaming one breaks the link to the other.
        /// </summary>
        internal const string AnswerListAreaName = "Categories";

        /// <summary>
        /// Initializes a new instance of <see cref="DataValueTemplate"/>.
        /// </summary>
        public DataValueTemplate()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DataValueTemplate"/>. Optionally a default grid is created
        /// </summary>
        /// <param name="createDefault">Indicates if a default grid should be created</param>
        public DataValueTemplate(bool createDefault)
            : base(true, ControlRestrictionMode.None)
        {
            if (createDefault)
            {
                // One undefined column and one undefined row give the default template a 1x1 grid.
                this.Columns.TypedValue.Add(new Column(GridUnit.Undefined()));
                this.Rows.TypedValue.Add(new Row(GridUnit.Undefined()));
            }
        }

        /// <summary>
	    /// Initializes the properties of <see cref="DataValueTemplate"/>.
        /// </summary>
        protected override void InitProperties()
        {
            base.InitProperties();
            // 400 by 100 are the design defaults; the ShouldSerialize predicates below check the
            // same numbers, so keep them in step.
            this.DesignWidth.SetTypedExplicit(400);
            this.DesignHeight.SetTypedExplicit(100);
        }

        /// <summary>
        /// Gets the target of this template
        /// </summary>
        public override TemplateTarget AppliesTo
        {
            get
            {
                return TemplateTarget.DataValue;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the design width has been set
        /// </summary>
        /// <returns> true if the design width has been changed, false otherwise</returns>
        public override bool ShouldSerializeDesignWidthProperty()
        {
            return this.DesignWidth.TypedValue != 400;
        }

        /// <summary>
        /// Gets a value indicating whether the design height has been set
        /// </summary>
        /// <returns> true if the design height has been changed, false otherwise</returns>
        public override bool ShouldSerializeDesignHeightProperty()
        {
            return this.DesignHeight.TypedValue != 100;
        }

        /// <summary>
        /// Gets the number of predefined templates.
        /// </summary>
        protected override int DefaultCount
        {
            // Matches indices 0 to 6 in DefaultName, DefaultDescription and CreateBlaiseDefault;
            // index 0 and any index outside 1 to 6 fall to the AnswerList default.
            get { return 7; }
        }

        /// <summary>
        /// Generates the DataValueTemplate with its default items.
        /// </summary>
        /// <returns>A new instance of the <see cref="DataValueTemplate"/> class.</returns>
        public static DataValueTemplate GenerateDefaultDataValueTemplate()
        {
            return new DataValueTemplate(true);
        }

        /// <summary>
        /// Gets a default template name.
        /// </summary>
        /// <param name="index">the index of the requested name.</param>
        protected override string DefaultName(int index)
        {
            switch (index)
            {
                case 1:
                    return "SpecialAnswerGrid";
                case 2:
                    return "SingleResponseValue";
                case 3:
                    return "HorizontalAnswerList";
                case 4:
                    return RadioButtonListName;
                case 5:
                    return "VerticalAnswerList";
                case 6:
                    return "DropDownList";
                default:
                    return "AnswerList";
            }
        }

        /// <summary>
        /// Gets a default template description.
        /// </summary>
        /// <param name="index">the index of the requested description.</param>
        protected override string DefaultDescription(int index)
        {
            switch (index)
            {
                case 1:
                    return "Special Answer Grid";
                case 2:
                    return "Single Response Value";
                case 3:
                    return "Horizontal Answerlist";
                case 4:
                    return "Radiobutton list";
                case 5:
                    return "Vertical AnswerList";
                case 6:
                    return "DropDownList";
                default:
                    return "Answerlist";
            }
        }

        /// <summary>
        /// Creates a default template based on Blaise default applicability conditions.
        /// </summary>
        /// <param name="index">The index of the template.</param>
        public override void CreateBlaiseDefault(int index)
        {
            // The base call runs first so the items and condition added here come on top of what
            // the base sets up.
            base.CreateBlaiseDefault(index);

            switch (index)
            {
                case 1:
                    {
                        Grid grid = new Grid();
                        // The Auto width is overwritten at once by Stretch, so the grid ends up
                        // stretched.
                        grid.Width.SetTypedExplicit(Unit.Auto());
                        grid.Width.SetTypedExplicit(Unit.Stretch());

                        // A 15-pixel column for the radio button and a star column for the value;
                        // the special answers then span both columns in row 1.
                        grid.Columns.TypedValue.Add(new Column(GridUnit.Pixel(15)));
                        grid.Columns.TypedValue.Add(new Column(GridUnit.Star(1)));
                        grid.RowCount = 2;
                        grid.Children.Add(new ResponseRadioButton());

                        var responseValueArea = new ResponseValueArea();
                        responseValueArea.ColumnIndex.SetTypedExplicit(new Cardinal(1));
                        grid.Children.Add(responseValueArea);

                        var specialAnswersArea = new SpecialAnswersArea();
                        specialAnswersArea.ColSpan.SetTypedExplicit(new Cardinal(2));
                        specialAnswersArea.RowIndex.SetTypedExplicit(new Cardinal(1));
                        grid.Children.Add(specialAnswersArea);

                        this.Items.Add(grid);
                        // This template applies only when the field has more than zero special
                        // answers.
                        this.ApplicabilityCondition.TypedValue = ExpressionHelper.GetGreater(ConditionHelper.GetSpecialAnswerCount(), new IntegerConstantExpression(0));
                        break;
                    }

                case 2:
                    this.Items.Add(new ResponseValueArea());
                    break;

                case 6:
                    this.Items.Add(new DropDownList());
                    // The drop-down list applies only to Enumerated fields.
                    this.ApplicabilityCondition.TypedValue = ConditionHelper.GetHasDataType(Meta.ValueTypes.DataType.Enumeration);
                    break;

                default:
                    {
                        var answerListArea = new AnswerListArea();
                        answerListArea.Name.SetTypedExplicit(AnswerListAreaName);
                        // Indices 0 and 2 never reach this default branch, so here index is 0, 3,
                        // 4 or 5. Only 0 gets the two-column star arrangement; 4 gets the radio
                        // button and check box templates and reserved space.
                        if (index > 2)
                        {
                            if (index == 4)
                            {
                                answerListArea.ReserveSpace.SetTypedExplicit(true);
                                answerListArea.DefaultTemplates.Add(new TemplateReferenceProperty { Kind = TemplateTarget.Category, Name = "CategoryRadioButton" });
                                answerListArea.DefaultTemplates.Add(new TemplateReferenceProperty { Kind = TemplateTarget.Category, Name = "CategoryCheckBox" });
                                answerListArea.DefaultTemplates.Add(new TemplateReferenceProperty { Kind = TemplateTarget.SpecialAnswer, Name = "SpecialAnswerRadioButton" });
                                answerListArea.DefaultTemplates.Add(new TemplateReferenceProperty { Kind = TemplateTarget.SpecialAnswer, Name = "SpecialAnswerCheckBox" });
                            }
                        }
                        else
                        {
                            answerListArea.Arrangement.SetTypedExplicit(new PlaceholderArrangement(2, PlaceholderArrangementType.Star));
                        }

                        // The radio button list adds the area directly; the other answer lists
                        // wrap it in a stretched grid.
                        if (index == 4)
                        {
                            this.Items.Add(answerListArea);
                        }
                        else
                        {
                            var grid = new Grid();
                            grid.Width.SetTypedExplicit(Unit.Auto());
                            grid.Width.SetTypedExplicit(Unit.Stretch());
                            grid.Children.Add(answerListArea);
                            this.Items.Add(grid);
                        }

                        this.ApplicabilityCondition.TypedValue = ConditionHelper.GetIsCategoryField();
                        // Exposes the area's Arrangement as a template parameter that points at
                        // the area named Categories.
                        this.Parameters.TypedValue.Add(new Parameter(this, answerListArea.Arrangement.Name, AnswerListAreaName, answerListArea.Arrangement.Name)); break;
                    }
            }
        }

        /// <summary>
        /// Creates a default answerlist template based on the Blaise conditions
        /// </summary>
        public void InitAnswerList()
        {
            Grid grid = new Grid();
            grid.Width.SetTypedExplicit(Unit.Auto());
            grid.Width.SetTypedExplicit(Unit.Stretch());
            var answerListArea = new AnswerListArea();
            answerListArea.Name.SetTypedExplicit(AnswerListAreaName);
            answerListArea.Arrangement.SetTypedExplicit(new PlaceholderArrangement(2, PlaceholderArrangementType.Star));
            grid.Children.Add(answerListArea);
            this.Items.Add(grid);
            // Unlike CreateBlaiseDefault, this one applies to Enumerated or OpenEnumerated fields
            // instead of category fields.
            this.ApplicabilityCondition.TypedValue = ExpressionHelper.GetOr(ConditionHelper.GetHasDataType(Meta.ValueTypes.DataType.Enumeration), ConditionHelper.GetHasDataType(Meta.ValueTypes.DataType.Set));
        }

        /// <summary>
        /// Creates a default responsevalue template based on the Blaise conditions
        /// </summary>
        public void InitResponseValue()
        {
            // No applicability condition is set, so whatever condition the template already has
            // stays in force.
            this.Items.Add(new ResponseValueArea());
        }
    }
}
