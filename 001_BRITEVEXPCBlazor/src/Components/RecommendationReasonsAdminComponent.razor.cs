/*
 * Renders the recommendation-reason admin screen directly into a render tree: a
 * compliance-mandatory checkbox, a table with one editable row per reason, and a "+" button to add
 * a reason. All content sits inside an ErrorBoundary that ErrContent replaces on failure, and a
 * reference to that boundary is stored in _errBoundary. While the table renders,
 * EditedRecommendationReasons is filled with one view model per loaded reason. Rows, buttons and
 * security checkboxes then read and write those view models by position, so both lists must stay
 * aligned index for index. Every user action is passed to a handler inherited from
 * RecommendationReasonsAdminBase.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PublicModels;
using BRITEVEX.PublicModels.V1_0;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;

namespace BRITEVEX.PC.Blazor.Components
{
public class RecommendationReasonsAdminComponent : RecommendationReasonsAdminBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)BuildContent);
            // The reference capture comes after the component's parameters, because Blazor
            // requires parameter frames to come right after the opened component.
            builder.AddComponentReferenceCapture(3, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-12");

            builder.OpenElement(2, "h2");
            builder.AddAttribute(3, "class", "mt-4 mb-3 text-uppercase text-primary");
            builder.AddContent(4, (string)Loc["REASONS_HEAD_ManageReasons"]);
            builder.CloseElement();

            // A region gives the helper its own sequence-number space, so BuildComplianceSetting
            // can restart at 0 without clashing with the numbers used here.
            builder.OpenRegion(5);
            BuildComplianceSetting(builder);
            builder.CloseRegion();

            builder.OpenElement(6, "table");
            builder.AddAttribute(7, "class", "display table admin-management-table");
            builder.AddAttribute(8, "style", "width:100%");

            builder.OpenElement(9, "thead");
            builder.OpenElement(10, "tr");
            builder.OpenElement(11, "th");
            builder.AddContent(12, (string)Loc["REASONS_COLHDR_ReasonText"]);
            builder.CloseElement();
            // The three empty header cells line up with the edit, securities and delete columns
            // that each row adds.
            builder.AddMarkupContent(13, "<th></th><th></th><th></th>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "tbody");
            // Until RecommendationReasons is loaded, the table body renders with no rows.
            if (RecommendationReasons != null)
            {
                int index = 0;
                foreach (RecommendationReason recommendationReason in RecommendationReasons)
                {
                    // The view-model list only grows while it is shorter than the source list.
                    // Example: with 3 reasons and an empty list, the entries for indexes 0, 1 and
                    // 2 are appended during the first render, and later renders add nothing. New
                    // entries start locked (IsNotBeingEdited = true).
                    if (EditedRecommendationReasons.Count < RecommendationReasons.Count)
                    {
                        EditedRecommendationReasons.Add(new RecommendationReasonAdminViewModel
                        {
                            Id = recommendationReason.Id,
                            ReasonText = recommendationReason.ReasonText,
                            IsNotBeingEdited = true
                        });
                    }

                    // Each row gets its own region, so sequence 15 repeating inside the loop does
                    // not confuse the diff.
                    builder.OpenRegion(15);
                    BuildReasonRow(builder, recommendationReason, index);
                    builder.CloseRegion();
                    index++;
                }
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(16, "<br>");

            builder.OpenElement(17, "button");
            builder.AddAttribute(18, "class", "create-record-btn");
            // The MouseEventArgs is ignored; the click only triggers creation of a new reason.
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CreateNewRecommendationReason()));
            builder.AddContent(20, "+");
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildComplianceSetting(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-4");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-3");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "for", "ComplianceChecksMandatory");
            builder.AddAttribute(6, "class", "form-label fw-bolder");
            builder.AddContent(7, (string)Loc["REASONS_LBL_ComplianceChecksMandatory"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-1");
            builder.OpenComponent<InputCheckbox>(10);
            builder.AddComponentParameter(11, "id", "ComplianceChecksMandatory");
            builder.AddComponentParameter(12, "class", "form-check-input");
            // The checkbox is locked when no editable setting backs it, so the value can be shown
            // but not changed.
            builder.AddComponentParameter(13, "disabled", SettingComplianceChecksMandatory.editableSetting is null);
            builder.AddComponentParameter(14, "Value", SettingComplianceChecksMandatory.boolValue);
            // The new value is stored in boolValue before ComplianceChecksMandatoryChanged runs,
            // so the handler sees the updated state.
            builder.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                SettingComplianceChecksMandatory.boolValue = value;
                ComplianceChecksMandatoryChanged();
            }));
            // InputCheckbox, like other InputBase components, throws at render without a
            // ValueExpression. It uses the expression to identify the bound field.
            builder.AddComponentParameter(16, "ValueExpression", (Expression<Func<bool>>)(() => SettingComplianceChecksMandatory.boolValue));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(17, "<div class=\"col\">&nbsp;</div>");

            builder.CloseElement();
        }

        /// <summary>
        /// Builds one table row. index points to the matching entry in EditedRecommendationReasons,
        /// while recommendationReason is the source record.
        /// </summary>
        private void BuildReasonRow(RenderTreeBuilder builder, RecommendationReason recommendationReason, int index)
        {
            builder.OpenElement(0, "tr");

            builder.OpenElement(1, "td");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "class", "reason-text-input");
            builder.AddAttribute(4, "type", "text");
            // The text box stays read-only until the row's view model is switched into edit mode.
            builder.AddAttribute(5, "disabled", EditedRecommendationReasons[index].IsNotBeingEdited);
            builder.AddAttribute(6, "value", BindConverter.FormatValue(EditedRecommendationReasons[index].ReasonText));
            // CreateBinder together with SetUpdatesAttributeName is the hand-written form of
            // @bind. On change, the typed text is written back into the view model, not into the
            // source record.
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this,
                value => EditedRecommendationReasons[index].ReasonText = value,
                EditedRecommendationReasons[index].ReasonText));
            // This tells the renderer that onchange updates the value attribute, so the diff keeps
            // the DOM value in step with the view model.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "td");
            builder.OpenElement(9, "a");
            builder.AddAttribute(10, "class", "btn btn-primary");
            // index is a parameter of this method, so each row's lambda captures its own copy and
            // always targets that row's view model.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => RecommendationReasonEditClicked(EditedRecommendationReasons[index])));
            // The button label is a localization key stored on the view model, so the caption can
            // change with the row's edit state.
            builder.AddContent(12, (string)Loc[EditedRecommendationReasons[index].EditButtonText]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "td");
            builder.OpenElement(14, "a");
            builder.AddAttribute(15, "class", "btn btn-primary");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => RecommendationReasonEditSecuritiesClicked(EditedRecommendationReasons[index])));
            builder.AddContent(17, (string)Loc["REASONS_BTN_EditSecurities"]);
            builder.CloseElement();

            builder.OpenElement(18, "div");
            // The securities panel is always rendered, and its visibility is toggled per row
            // through hideSecuritiesPanel.
            builder.AddAttribute(19, "hidden", EditedRecommendationReasons[index].hideSecuritiesPanel);
            builder.AddAttribute(20, "class", "recommendation-reason-edit-panel");
            // One checkbox is rendered for each available security type.
            foreach (SearchValues securityTypeSearchValue in SecurityTypeSearchValues)
            {
                builder.OpenRegion(21);
                BuildSecurityTypeOption(builder, recommendationReason, index, securityTypeSearchValue);
                builder.CloseRegion();
            }
            builder.OpenElement(22, "a");
            builder.AddAttribute(23, "class", "btn btn-info");
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => RecommendationReasonEditSecuritiesClose(EditedRecommendationReasons[index])));
            builder.AddContent(25, (string)Loc["REASONS_BTN_Close"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "td");
            builder.OpenElement(27, "a");
            builder.AddAttribute(28, "class", "btn btn-danger");
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                () => DeleteRecommendationReason(EditedRecommendationReasons[index])));
            builder.AddContent(30, (string)Loc["REASONS_BTN_Delete"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildSecurityTypeOption(RenderTreeBuilder builder, RecommendationReason recommendationReason, int index, SearchValues securityTypeSearchValue)
        {
            // hasMapping is computed when the row renders, from the view model's SecurityMappings,
            // and it decides the box's checked state.
            bool hasMapping = EditedRecommendationReasons[index].SecurityMappings
                .Any(x => x.SecurityTypeId == securityTypeSearchValue.IdMatch);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-12");
            builder.OpenElement(2, "label");
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", "checkbox");
            builder.AddAttribute(5, "value", (object)securityTypeSearchValue.IdMatch);
            builder.AddAttribute(6, "checked", hasMapping);
            // The handler receives hasMapping as it was at render time, not the checked value from
            // the event. It is told whether a mapping existed before the click, plus the source
            // reason's Id and the security type's IdMatch.
            builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                () => RecommendationReasonSecurityMappingChanged(hasMapping, recommendationReason.Id, securityTypeSearchValue.IdMatch)));
            builder.CloseElement();
            // Two non-breaking spaces keep a gap between the checkbox and its label text.
            builder.AddContent(8, "\u00A0\u00A0");
            builder.AddContent(9, securityTypeSearchValue.SearchText);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
