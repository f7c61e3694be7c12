/*
 * Renders the customer configuration admin page: a heading with the configuration name, a row of
 * tab buttons, and below them the one admin panel that VisiblePanelAdmin selects. Clicking a tab
 * calls one of the OnToggle handlers inherited from ConfigAdminBase. On each render, the page
 * reads which panel to show and how each tab is styled from the base's VisiblePanelAdmin and
 * tab-class properties, and this class declares no fields of its own. Which tabs appear depends on
 * the ShelfMonitorForAdvisors flag and on two authorization policies checked through
 * AuthorizeView. Everything sits inside an ErrorBoundary whose failure view comes from the base's
 * ErrContent.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Components;

namespace BRITEVEX.PC.Blazor.Pages
{
    /// <summary>
    /// The page answers only at /configadmin and only for users who satisfy CustomerAdminPolicy.
    /// The tab policies further down apply on top of this one, not in place of it.
    /// </summary>
    [Route("/configadmin")]
    [Authorize(Policy = "CustomerAdminPolicy")]
    public class ClientAdmin : ConfigAdminBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The integer in each builder call is a fixed sequence number that Blazor's diffing
            // uses to match output between renders. Each must stay unique within the method and
            // keep its source order, including the numbers inside conditional branches. If an
            // exception is thrown while rendering the child content, this ErrorBoundary catches it
            // and shows ErrContent for that exception instead of the page.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.ErrorBoundary>(0);
            __builder.AddComponentParameter(1, "ErrorContent", (Microsoft.AspNetCore.Components.RenderFragment<Exception>)ErrContent);
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
                // FacadeComponent gets the product code "settings" here, while the Index page
                // gives it "cp". It is rendered ahead of the heading and all admin content.
                __builder2.OpenComponent<FacadeComponent>(3);
                __builder2.AddComponentParameter(4, "ProductCode", "settings");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(5, "\n");
                __builder2.OpenElement(6, "h2");
                __builder2.AddAttribute(7, "class", "mt-4 mb-3 text-uppercase text-primary");
                __builder2.AddAttribute(8, "b-6vxhcuhyww");
                // The heading text is looked up through Loc by resource key, whereas the tab
                // labels in the policy-guarded groups below are literal strings.
                __builder2.AddContent(9, Loc["ADMIN_HEAD_CustomerConfigurationAdmin"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(10, "\n");
                __builder2.OpenElement(11, "div");
                __builder2.AddAttribute(12, "class", "clientname");
                __builder2.AddAttribute(13, "b-6vxhcuhyww");
                // ConfigurationName comes from the base class and is shown as text under the
                // heading.
                __builder2.AddContent(14, ConfigurationName);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(15, "\n\n");
                __builder2.OpenElement(16, "div");
                __builder2.AddAttribute(17, "class", "tab-group col-md-12");
                __builder2.AddAttribute(18, "b-6vxhcuhyww");
                __builder2.OpenElement(19, "button");
                // Each tab button sends its click to a handler on ConfigAdminBase and takes its
                // CSS class from a matching property, such as ManageShelfTabClass for this button.
                // Tab highlighting therefore follows whatever values the base holds.
                __builder2.AddAttribute(20, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleManageShelf));
                __builder2.AddAttribute(21, "class", ManageShelfTabClass);
                __builder2.AddAttribute(22, "b-6vxhcuhyww");
                __builder2.AddContent(23, Loc["ADMIN_TAB_ManageShelf"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(24, "\n    ");
                __builder2.OpenElement(25, "button");
                __builder2.AddAttribute(26, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleRecommendationReasons));
                __builder2.AddAttribute(27, "class", RecommendationReasonsTabClass);
                __builder2.AddAttribute(28, "b-6vxhcuhyww");
                __builder2.AddContent(29, Loc["ADMIN_TAB_RecommendationReasons"]);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(30, "\n    ");
                __builder2.OpenElement(31, "button");
                __builder2.AddAttribute(32, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleUploadLogo));
                __builder2.AddAttribute(33, "class", UploadLogoTabClass);
                __builder2.AddAttribute(34, "b-6vxhcuhyww");
                __builder2.AddContent(35, Loc["ADMIN_TAB_UploadLogo"]);
                __builder2.CloseElement();

                // The Smfa data point tab is drawn only when ShelfMonitorForAdvisors is true. Its
                // panel below is chosen by VisiblePanelAdmin alone and does not check this flag
                // again.
                if (ShelfMonitorForAdvisors)
                {
                    __builder2.OpenElement(36, "button");
                    __builder2.AddAttribute(37, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleSmfaConfigurationDataPointAdmin));
                    __builder2.AddAttribute(38, "class", SmfaConfigurationDataPointAdminClass);
                    __builder2.AddAttribute(39, "b-6vxhcuhyww");
                    __builder2.AddContent(40, Loc["ADMIN_TAB_SmfaConfigurationDataPointAdmin"]);
                    __builder2.CloseElement();
                }

                // These four tabs are drawn only for users who meet DalbezaAdminPolicy; for
                // everyone else the AuthorizeView renders nothing here.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(41);
                __builder2.AddComponentParameter(42, "Policy", "DalbezaAdminPolicy");
                // AuthorizeView passes the current AuthenticationState in as Auth and renders this
                // fragment only when the policy check succeeds.
                __builder2.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((Microsoft.AspNetCore.Components.Authorization.AuthenticationState Auth) => (__builder3) => {
                    __builder3.OpenElement(44, "button");
                    __builder3.AddAttribute(45, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleTenantSettings));
                    __builder3.AddAttribute(46, "class", TenantSettingsTabClass);
                    __builder3.AddAttribute(47, "b-6vxhcuhyww");
                    // SETTINGS, CONTACTS, Peer Compare and Advisor Note are fixed labels, each
                    // with its own toggle handler and tab-class property.
                    __builder3.AddContent(48, "SETTINGS");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(49, "    \n        ");
                    __builder3.OpenElement(50, "button");
                    __builder3.AddAttribute(51, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleContact));
                    __builder3.AddAttribute(52, "class", ContactTabClass);
                    __builder3.AddAttribute(53, "b-6vxhcuhyww");
                    __builder3.AddContent(54, "CONTACTS");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(55, "    \n        ");
                    __builder3.OpenElement(56, "button");
                    __builder3.AddAttribute(57, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnTogglePeerCompareFieldSetting));
                    __builder3.AddAttribute(58, "class", PeerCompareFieldSettingTabClass);
                    __builder3.AddAttribute(59, "b-6vxhcuhyww");
                    __builder3.AddContent(60, "Peer Compare");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(61, "    \n        ");
                    __builder3.OpenElement(62, "button");
                    __builder3.AddAttribute(63, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleAdvisorNote));
                    __builder3.AddAttribute(64, "class", AdvisorNoteTabClass);
                    __builder3.AddAttribute(65, "b-6vxhcuhyww");
                    __builder3.AddContent(66, "Advisor Note");
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(67, "\n    ");
                // The Shelf Monitor and Uber Admin tabs need DalbezaUberAdminPolicy, which is
                // checked separately from the policy above.
                __builder2.OpenComponent<Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(68);
                __builder2.AddComponentParameter(69, "Policy", "DalbezaUberAdminPolicy");
                // A user who meets both policies sees all six tabs from the two groups. A user who
                // meets only one sees just that group's tabs.
                __builder2.AddAttribute(70, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((Microsoft.AspNetCore.Components.Authorization.AuthenticationState Auth) => (__builder3) => {
                    __builder3.OpenElement(71, "button");
                    __builder3.AddAttribute(72, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleShelfMonitorFieldSetting));
                    __builder3.AddAttribute(73, "class", ShelfMonitorFieldSettingTabClass);
                    __builder3.AddAttribute(74, "b-6vxhcuhyww");
                    __builder3.AddContent(75, "Shelf Monitor");
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(76, "\n        ");
                    __builder3.OpenElement(77, "button");
                    __builder3.AddAttribute(78, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnToggleUberAdmin));
                    __builder3.AddAttribute(79, "class", UberAdminTabClass);
                    __builder3.AddAttribute(80, "b-6vxhcuhyww");
                    __builder3.AddContent(81, "Uber Admin");
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                // The tab-group div closed just above wraps both AuthorizeView groups, and this
                // line break separates the tab row from the panel area.
                __builder2.AddMarkupContent(82, "\n<br b-6vxhcuhyww>");

                // At most one branch of this else-if chain renders, and the current
                // VisiblePanelAdmin value picks the panel component. If the value matches none of
                // these cases, no panel appears below the tabs. Each panel is opened without any
                // parameters from this page.
                if (this.VisiblePanelAdmin == VisiblePanelAdmin.SmfaConfigurationDataPointAdmin)
                {
                    __builder2.OpenComponent<SmfaConfigurationDataPointAdminComponent>(83);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.ManageShelf)
                {
                    __builder2.OpenComponent<ShelfAdminComponent>(84);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.RecommendationReasons)
                {
                    __builder2.OpenComponent<RecommendationReasonsAdminComponent>(85);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.UploadConfigurationLogo)
                {
                    __builder2.OpenComponent<LogoAdminComponent>(86);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.TenantSettings)
                {
                    __builder2.OpenComponent<TenantSettingsAdminComponent>(87);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.Contact)
                {
                    __builder2.OpenComponent<ContactAdminComponent>(88);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.PeerCompareFieldSetting)
                {
                    __builder2.OpenComponent<PeerCompareFieldSettingAdminComponent>(89);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.ShelfMonitorFieldSetting)
                {
                    __builder2.OpenComponent<ShelfMonitorFieldSettingAdminComponent>(90);
                    __builder2.CloseComponent();
                }
                else if (this.VisiblePanelAdmin == VisiblePanelAdmin.AdvisorNote)
                {
                    __builder2.OpenComponent<AdvisorNoteAdminComponent>(91);
                    __builder2.CloseComponent();
                }
                // This check stands outside the else-if chain above, so it is evaluated even after
                // one of those branches has rendered a panel.
                if (this.VisiblePanelAdmin == VisiblePanelAdmin.UberAdmin)
                {
                    __builder2.OpenComponent<UberAdminComponent>(92);
                    __builder2.CloseComponent();
                }
            }
            ));
            // After rendering, the framework passes the ErrorBoundary instance to this callback,
            // which stores it in the inherited _errBoundary field so that base-class code can
            // reach the live boundary.
            __builder.AddComponentReferenceCapture(93, (__value) => {
                _errBoundary = (Microsoft.AspNetCore.Components.Web.ErrorBoundary)__value;
            }
            );
            __builder.CloseComponent();
        }

    }
}
