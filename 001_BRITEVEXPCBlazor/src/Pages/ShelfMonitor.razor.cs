using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PublicModels.V1_0.Api;
using System.ComponentModel.DataAnnotations;

namespace BRITEVEX.PC.Blazor.Pages;

[Authorize(Policy = "ShelfMonitorPolicy")]
[Route("/shelfmonitor")]
public partial class ShelfMonitor : ShelfMonitorBase
{
    private const string LabelClass = "form-label fw-bolder text-truncate mt-1 mb-0";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPageContent);
        builder.AddComponentReferenceCapture(397, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildPageContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FacadeComponent>(3);
        builder.AddComponentParameter(4, "ProductCode", "sm");
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\n");

        builder.OpenComponent<NavigationLock>(6);
        builder.AddComponentParameter(7, "ConfirmExternalNavigation", DownloadInProgress);
        builder.AddComponentParameter(8, "OnBeforeInternalNavigation", EventCallback.Factory.Create<LocationChangingContext>(this, OnBeforeInternalNavigation));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\n");

        builder.OpenComponent<SmfaAdvisorDataPointComponent>(10);
        builder.AddComponentParameter(11, "NotifySmfaDataPointsChanged", EventCallback.Factory.Create(this, SmfaDataPointsChanged));
        builder.AddComponentReferenceCapture(12, value => SmfaAdvisorDataPointComponent = (SmfaAdvisorDataPointComponent)value);
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n");

        builder.OpenComponent<EditForm>(14);
        builder.AddComponentParameter(15, "Model", this);
        builder.AddComponentParameter(16, "class", "container-fluid");
        builder.AddAttribute(17, "ChildContent", (RenderFragment<EditContext>)(context => BuildSearchForm));
        builder.CloseComponent();

        if (VisiblePanel != VisiblePanel.None)
        {
            builder.OpenElement(274, "div");
            builder.AddAttribute(275, "class", "tab-group col-md-12");

            builder.OpenElement(277, "button");
            builder.AddAttribute(278, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleSummary));
            builder.AddAttribute(279, "class", SummaryTabClass);
            builder.AddContent(281, Loc["SM_TAB_Summary"]);
            builder.CloseElement();
            builder.AddMarkupContent(282, "\n");

            builder.OpenElement(283, "button");
            builder.AddAttribute(284, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleChanges));
            builder.AddAttribute(285, "class", ChangesTabClass);
            builder.AddContent(287, Loc["SM_TAB_Changes"]);
            builder.CloseElement();
            builder.AddMarkupContent(288, "\n");

            builder.OpenElement(289, "button");
            builder.AddAttribute(290, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleAdditions));
            builder.AddAttribute(291, "class", AdditionsTabClass);
            builder.AddContent(293, Loc["SM_TAB_Additions"]);
            builder.CloseElement();
            builder.AddMarkupContent(294, "\n");

            builder.OpenElement(295, "button");
            builder.AddAttribute(296, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggleDeletions));
            builder.AddAttribute(297, "class", DeletionsTabClass);
            builder.AddContent(299, Loc["SM_TAB_Deletions"]);
            builder.CloseElement();

            builder.CloseElement();

            if (VisiblePanel == VisiblePanel.Summary)
            {
                AddResultPanel<ShelfMonitorSummaryComponent>(builder, 300, false);
            }
            else if (VisiblePanel == VisiblePanel.Changes)
            {
                AddResultPanel<ShelfMonitorChangesComponent>(builder, 311, true);
            }
            else if (VisiblePanel == VisiblePanel.Additions)
            {
                AddResultPanel<ShelfMonitorAdditionsComponent>(builder, 323, true);
            }
            else if (VisiblePanel == VisiblePanel.Deletions)
            {
                AddResultPanel<ShelfMonitorDeletionsComponent>(builder, 335, true);
            }

            if (ShelfMonitorSet is not null && !string.IsNullOrWhiteSpace(ShelfMonitorSet.DataProvider) && ShelfMonitorSet.AsOf.HasValue)
            {
                builder.OpenElement(347, "div");
                builder.AddContent(349, Loc["CP_SENTENCE_DataProvidedBy", ShelfMonitorSet.DataProvider, ShelfMonitorSet.AsOf]);
                builder.CloseElement();
            }
        }

        builder.OpenElement(350, "div");
        builder.AddAttribute(351, "hidden");
        builder.AddAttribute(352, "id", "BlazorVariables");

        builder.OpenElement(354, "div");
        builder.AddAttribute(355, "id", "StartDate");
        builder.AddContent(357, StartDate);
        builder.CloseElement();
        builder.AddMarkupContent(358, "\n");

        builder.OpenElement(359, "div");
        builder.AddAttribute(360, "id", "EndDate");
        builder.AddContent(362, EndDate);
        builder.CloseElement();
        builder.AddMarkupContent(363, "\n");

        builder.OpenElement(364, "div");
        builder.AddAttribute(365, "id", "MaterialityFrom");
        builder.AddContent(367, MaterialityFrom);
        builder.CloseElement();
        builder.AddMarkupContent(368, "\n");

        builder.OpenElement(369, "div");
        builder.AddAttribute(370, "id", "MaterialityTo");
        builder.AddContent(372, MaterialityTo);
        builder.CloseElement();
        builder.AddMarkupContent(373, "\n");

        builder.OpenElement(374, "div");
        builder.AddAttribute(375, "id", "SelectedCompanyName");
        builder.AddContent(377, "[");
        builder.AddContent(378, SelectedManufacturer?.SearchText);
        builder.AddContent(379, "]");
        builder.CloseElement();
        builder.AddMarkupContent(380, "\n");

        builder.OpenElement(381, "div");
        builder.AddAttribute(382, "id", "SelectedFieldId");
        builder.AddContent(384, "[");
        builder.AddContent(385, SelectedField?.IdMatch);
        builder.AddContent(386, "]");
        builder.CloseElement();
        builder.AddMarkupContent(387, "\n");

        builder.OpenElement(388, "div");
        builder.AddAttribute(389, "id", "SelectedSecurityId");
        builder.AddContent(391, "[");
        builder.AddContent(392, SelectedSecurity?.IdMatch);
        builder.AddContent(393, "]");
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(394, "\n");

        builder.OpenComponent<DownloadComponent>(395);
        builder.AddComponentReferenceCapture(396, value => DownloadComponent = (DownloadComponent)value);
        builder.CloseComponent();
    }

    private void BuildSearchForm(RenderTreeBuilder builder)
    {
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "row justify-content-end px-2");

        // security type
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "col-12 " + (ShowAlertLevel ? "col-lg-5" : "col-lg-6") + " mt-lg-1 mt-1 mt-lg-2 ps-0");
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "row");
        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-4" : "col-xxl-3"));
        builder.OpenElement(30, "label");
        builder.AddAttribute(31, "class", LabelClass);
        builder.AddContent(33, Loc["CP_LBL_SecurityType"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(34, "\n");
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-8" : "col-xxl-9") + " ps-xxl-4 pe-0");
        builder.OpenComponent<BlazoredTypeaheadComponent>(38);
        builder.AddComponentParameter(39, "DisableClear", true);
        builder.AddComponentParameter(40, "SearchValues", SearchValuesSecurityTypes);
        builder.AddComponentParameter(41, "EnableDropDown", true);
        builder.AddComponentParameter(42, "SelectedSearchValue", SelectedSecurityType);
        builder.AddComponentParameter(43, "SelectedSearchValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedSecurityType = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(44, "\n\n");

        // dates
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "col-12 " + (ShowAlertLevel ? "col-lg-4" : "col-lg-6") + " mt-1 mt-lg-2 ps-0 ps-lg-3");
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "row");
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-3" : "col-xxl-2"));
        builder.OpenElement(54, "label");
        builder.AddAttribute(55, "class", LabelClass);
        builder.AddContent(57, Loc["SM_LBL_Dates"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(58, "\n");
        builder.OpenElement(59, "div");
        builder.AddAttribute(60, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-9" : "col-xxl-10") + " ps-xxl-4 pe-0");
        builder.OpenComponent<DateRangePickerComponent>(62);
        builder.AddComponentParameter(63, "OnRangeSelect", EventCallback.Factory.Create(this, OnRangeSelect));
        builder.AddComponentParameter(64, "MinDate", MinDate);
        builder.AddComponentParameter(65, "MaxDate", MaxDate);
        builder.AddComponentParameter(66, "StartDate", StartDate);
        builder.AddComponentParameter(67, "StartDateChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, value => StartDate = value));
        builder.AddComponentParameter(68, "EndDate", EndDate);
        builder.AddComponentParameter(69, "EndDateChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, value => EndDate = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // alert level
        if (ShowAlertLevel)
        {
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "col-12 col-lg-3 mt-1 mt-lg-2 ps-0 ps-lg-3");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "row");
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "col-12 col-xxl-6 text-xxl-end px-xxl-0");
            builder.OpenElement(79, "label");
            builder.AddAttribute(80, "class", LabelClass);
            builder.AddContent(82, Loc["SM_LBL_Experience"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(83, "\n");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "col-12 col-xxl-6 pe-0");
            builder.OpenComponent<BlazoredTypeaheadComponent>(87);
            builder.AddComponentParameter(88, "DisableClear", true);
            builder.AddComponentParameter(89, "SearchValues", SearchValuesAlertLevels);
            builder.AddComponentParameter(90, "EnableDropDown", true);
            builder.AddComponentParameter(91, "SelectedSearchValue", SelectedAlertLevel);
            builder.AddComponentParameter(92, "SelectedSearchValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedAlertLevel = value));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // manufacturer
        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "col-12 " + (ShowAlertLevel ? "col-lg-5" : "col-lg-6") + " mt-1 mt-lg-2 ps-0");
        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "row");
        builder.OpenElement(99, "div");
        builder.AddAttribute(100, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-4" : "col-xxl-3"));
        builder.OpenElement(102, "label");
        builder.AddAttribute(103, "class", LabelClass);
        builder.AddContent(105, ShelfMonitorSearchSet?.ManufacturerLabel?.Replace(" ", "\u00A0"));
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(106, "\n");
        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-8" : "col-xxl-9") + " ps-xxl-4 pe-0");
        builder.OpenComponent<BlazoredTypeaheadComponent>(110);
        builder.AddComponentParameter(111, "DisableClear", false);
        builder.AddComponentParameter(112, "SearchValues", ShelfMonitorSearchSet?.SearchValuesManufacturers);
        builder.AddComponentParameter(113, "EnableDropDown", true);
        builder.AddComponentParameter(114, "SelectedSearchValue", SelectedManufacturer);
        builder.AddComponentParameter(115, "SelectedSearchValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedManufacturer = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(116, "\n\n");

        // field
        builder.OpenElement(117, "div");
        builder.AddAttribute(118, "class", "col-12 " + (ShowAlertLevel ? "col-lg-4" : "col-lg-6") + " mt-1 mt-lg-2 ps-0 ps-lg-3");
        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "row");
        builder.OpenElement(123, "div");
        builder.AddAttribute(124, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-3" : "col-xxl-2"));
        builder.OpenElement(126, "label");
        builder.AddAttribute(127, "class", LabelClass);
        builder.AddContent(129, Loc["SM_LBL_Field"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(130, "\n");
        builder.OpenElement(131, "div");
        builder.AddAttribute(132, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-9" : "col-xxl-10") + " ps-xxl-4 pe-0");
        builder.OpenElement(134, "div");
        builder.AddAttribute(135, "class", "row");
        builder.OpenElement(137, "div");
        builder.AddAttribute(138, "class", ShowSmfaPreferences ? "col-11 pe-1" : "col-12");
        builder.OpenComponent<BlazoredTypeaheadComponent>(140);
        builder.AddComponentParameter(141, "DisableClear", false);
        builder.AddComponentParameter(142, "SearchValues", ShelfMonitorSearchSet?.SearchValuesDataPoints);
        builder.AddComponentParameter(143, "EnableDropDown", true);
        builder.AddComponentParameter(144, "SelectedSearchValue", SelectedField);
        builder.AddComponentParameter(145, "SelectedSearchValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedField = value));
        builder.CloseComponent();
        builder.CloseElement();
        if (ShowSmfaPreferences)
        {
            builder.OpenElement(146, "div");
            builder.AddAttribute(147, "class", "col-1 px-0 text-center");
            builder.OpenElement(149, "div");
            builder.OpenElement(151, "button");
            builder.AddAttribute(152, "class", "btn btn-default btn-auto px-0 border-0");
            builder.AddAttribute(153, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowSMaaPreferences));
            builder.AddAttribute(154, "title", Loc["SMFA_TITLE_SelectDPs", SelectedSecurityType.SearchText]);
            builder.AddMarkupContent(156, "<i class='bi bi-gear'></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (ShowAlertLevel)
        {
            builder.AddMarkupContent(157, "<div class='col-12 col-lg-3 mt-1 mt-lg-2'><div class='row'></div></div>");
        }

        // security
        builder.OpenElement(158, "div");
        builder.AddAttribute(159, "class", "col-12 " + (ShowAlertLevel ? "col-lg-5" : "col-lg-6") + " mt-1 mt-lg-2 ps-0");
        builder.OpenElement(161, "div");
        builder.AddAttribute(162, "class", "row");
        builder.OpenElement(164, "div");
        builder.AddAttribute(165, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-4" : "col-xxl-3"));
        builder.OpenElement(167, "label");
        builder.AddAttribute(168, "class", LabelClass);
        builder.AddContent(170, Loc["CP_LBL_Security"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(171, "\n");
        builder.OpenElement(172, "div");
        builder.AddAttribute(173, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-8" : "col-xxl-9") + " ps-xxl-4 pe-0");
        builder.OpenComponent<BlazoredTypeaheadComponent>(175);
        builder.AddComponentParameter(176, "DisableClear", false);
        builder.AddComponentParameter(177, "SearchMethod", new Func<string, Task<IEnumerable<SearchValues>>>(SearchSecurities));
        builder.AddComponentParameter(178, "EnableDropDown", false);
        builder.AddComponentParameter(179, "SelectedSearchValue", SelectedSecurity);
        builder.AddComponentParameter(180, "SelectedSearchValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedSecurity = value));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(181, "\n\n");

        // materiality
        builder.OpenElement(182, "div");
        builder.AddAttribute(183, "class", "col-12 " + (ShowAlertLevel ? "col-lg-7 col-xl-4" : "col-lg-6 col-xl-3") + " mt-1 mt-lg-2 ps-0 ps-lg-3");
        builder.OpenElement(185, "div");
        builder.AddAttribute(186, "class", "row");
        builder.OpenElement(188, "div");
        builder.AddAttribute(189, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-3" : "col-xxl-4"));
        builder.OpenElement(191, "label");
        builder.AddAttribute(192, "class", LabelClass);
        builder.AddContent(194, Loc["SM_LBL_Materiality"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(195, "\n");
        builder.OpenElement(196, "div");
        builder.AddAttribute(197, "class", "col-12 " + (ShowAlertLevel ? "col-xxl-9" : "col-xxl-8") + " ps-xxl-4 pe-0");
        builder.OpenElement(199, "div");
        builder.AddAttribute(200, "class", "row");

        builder.OpenElement(202, "div");
        builder.AddAttribute(203, "class", "col pe-0");
        builder.OpenComponent<InputNumber<int>>(205);
        builder.AddAttribute(206, "class", "form-control");
        builder.AddAttribute(207, "min", "1");
        builder.AddAttribute(208, "max", "100");
        builder.AddAttribute(209, "id", "MaterialityFrom");
        builder.AddComponentParameter(210, "Value", MaterialityFrom);
        builder.AddComponentParameter(211, "ValueChanged", EventCallback.Factory.Create<int>(this, value => MaterialityFrom = value));
        builder.AddComponentParameter(212, "ValueExpression", (Expression<Func<int>>)(() => MaterialityFrom));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(213, "\n");

        builder.OpenElement(214, "div");
        builder.AddAttribute(215, "class", "col-auto px-1 text-center");
        builder.OpenElement(217, "label");
        builder.AddAttribute(218, "class", LabelClass);
        builder.AddContent(220, Loc["input.range.conjunction"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(221, "\n");

        builder.OpenElement(222, "div");
        builder.AddAttribute(223, "class", "col ps-0");
        builder.OpenComponent<InputNumber<int>>(225);
        builder.AddAttribute(226, "class", "form-control");
        builder.AddAttribute(227, "min", "1");
        builder.AddAttribute(228, "max", "100");
        builder.AddAttribute(229, "id", "MaterialityTo");
        builder.AddComponentParameter(230, "Value", MaterialityTo);
        builder.AddComponentParameter(231, "ValueChanged", EventCallback.Factory.Create<int>(this, value => MaterialityTo = value));
        builder.AddComponentParameter(232, "ValueExpression", (Expression<Func<int>>)(() => MaterialityTo));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(233, "\n\n");

        // buttons
        builder.OpenElement(234, "div");
        builder.AddAttribute(235, "class", "col-12 col-xl-3 mt-1 mt-lg-2");
        builder.OpenElement(237, "div");
        builder.AddAttribute(238, "class", "row");
        builder.AddMarkupContent(240, "<div class='col-12 col-xxl-1 d-none d-xl-block'><label class='form-label fw-bolder text-truncate mt-1 mb-0'>&nbsp;</label></div>\n");
        builder.OpenElement(241, "div");
        builder.AddAttribute(242, "class", "col-12 col-xxl mt-2 mt-xl-0");
        builder.OpenElement(244, "div");
        builder.AddAttribute(245, "class", "row");

        builder.OpenElement(247, "div");
        builder.AddAttribute(248, "class", "col-6 ps-0");
        builder.OpenElement(250, "div");
        builder.AddAttribute(251, "class", "d-flex");
        builder.OpenElement(253, "input");
        builder.AddAttribute(254, "type", "button");
        builder.AddAttribute(255, "class", "btn btn-primary px-lg-0 mx-lg-0 flex-fill");
        builder.AddAttribute(256, "value", Loc["CP_BTN_Download"]);
        builder.AddAttribute(257, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadToExcel));
        builder.AddAttribute(258, "disabled", DownloadDisabled);
        builder.AddAttribute(259, "title", DownloadTitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(261, "\n");

        builder.OpenElement(262, "div");
        builder.AddAttribute(263, "class", "col-6 pe-0");
        builder.OpenElement(265, "div");
        builder.AddAttribute(266, "class", "d-flex");
        builder.OpenElement(268, "input");
        builder.AddAttribute(269, "type", "button");
        builder.AddAttribute(270, "class", "btn btn-primary px-lg-0 mx-lg-0 flex-fill");
        builder.AddAttribute(271, "value", Loc["CP_BTN_Find"]);
        builder.AddAttribute(272, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshResultsShowSummary));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void AddResultPanel<TPanel>(RenderTreeBuilder builder, int sequence, bool includeAdvisorEmail) where TPanel : IComponent
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TPanel>(0);
        builder.AddComponentParameter(1, "StartDate", StartDate.Value);
        builder.AddComponentParameter(2, "EndDate", EndDate.Value);
        builder.AddComponentParameter(3, "SelectedSecurityType", SelectedSecurityType);
        builder.AddComponentParameter(4, "MaterialityFrom", MaterialityFrom);
        builder.AddComponentParameter(5, "MaterialityTo", MaterialityTo);
        builder.AddComponentParameter(6, "SelectedField", SelectedField);
        builder.AddComponentParameter(7, "SelectedSecurity", SelectedSecurity);
        builder.AddComponentParameter(8, "SelectedManufacturer", SelectedManufacturer);
        builder.AddComponentParameter(9, "ShelfMonitorSet", ShelfMonitorSet);
        builder.AddComponentParameter(10, "SelectedAlertLevel", (ShelfMonitorAlertLevel)SelectedAlertLevel.IdMatch);
        if (includeAdvisorEmail)
        {
            builder.AddComponentParameter(11, "AdvisorEmail", AdvisorEmail);
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private RenderFragment ErrContent(Exception exception)
    {
#if DEBUG
        Logger.LogCritical($"ShelfMonitor ErrorBoundary ::ErrContent() {exception.Message} - {exception.StackTrace}");
#else
        Logger.LogCritical($"{exception.Message} - {exception.StackTrace}");
#endif
        return builder => { };
    }
}
