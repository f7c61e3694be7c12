/*
 * Renders an admin page for editing shelf monitor field settings, all wrapped in an ErrorBoundary
 * whose error view comes from ErrContent. Once the security type list has items, a typeahead sets
 * SelectedSecurityType, and only while that is non-null does an editable table appear with one row
 * per entry in ShelfMonitorFieldSettings. Each cell binds straight to a property of its row
 * object, so edits change those objects in place until one of the buttons hands control to
 * AddShelfMonitorFieldSetting, DeleteShelfMonitorFieldSetting, SaveShelfMonitorFieldSettings or
 * RefreshData. Every value and handler the markup reads or writes is inherited from the base
 * class.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BRITEVEX.PublicModels.V1_0;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Holds only the render logic; the data it shows and the handlers its buttons call come from
/// ShelfMonitorFieldSettingAdminBase.
/// </summary>
public class ShelfMonitorFieldSettingAdminComponent : ShelfMonitorFieldSettingAdminBase
{
 /// <summary>
 /// Builds the tree top-down with matched open and close calls; the integer passed to each call is
 /// a fixed sequence number the renderer's diff uses to match frames between renders, so each call
 /// site must keep its own constant value even inside loops.
 /// </summary>
 protected override void BuildRenderTree(RenderTreeBuilder __builder)
 {
  // An exception thrown while rendering the child content is caught here, and the ErrorContent
  // fragment is shown in place of the content instead of the page failing.
  __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.ErrorBoundary>(0);
  // ErrContent is a RenderFragment<Exception>, so it receives the caught exception and decides
  // what the error view shows.
  __builder.AddComponentParameter(1, "ErrorContent", (object)(Microsoft.AspNetCore.Components.RenderFragment<System.Exception>)ErrContent);
  __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
  {
   // Outer column wrapper; the heading, picker, table and buttons all sit inside it.
   __builder2.OpenElement(3, "div");
   __builder2.AddAttribute(4, "class", "col-md-12");
   __builder2.AddMarkupContent(5, "<h4 class=\'mt-4 mb-3 text-uppercase text-primary\'>MANAGE SHELF MONITOR</h4>\n    ");
   __builder2.AddMarkupContent(6, "<p><span class=\"fw-bolder\">Note</span>: ShelfMonitor config changes made here are for <span class=\"text-danger text-decoration-underline\">all customers</span>.</p>");
   // Count() enumerates the sequence; when it yields no items only the heading and the note
   // render, with no picker, table or buttons.
   if (SearchValuesSecurityTypes.Count() > 0)
   {
    // This form has no submit handler; it only wraps the picker row in an EditContext whose model
    // is this component.
    __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(7);
    __builder2.AddComponentParameter(8, "Model", (object)this);
    __builder2.AddComponentParameter(9, "class", "container-fluid");
    __builder2.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
    {
     __builder3.OpenElement(11, "div");
     __builder3.AddAttribute(12, "class", "row");
     __builder3.OpenElement(13, "div");
     __builder3.AddAttribute(14, "class", "col parent-col");
     __builder3.OpenElement(15, "div");
     __builder3.AddAttribute(16, "class", "row");
     __builder3.AddMarkupContent(17, "<div class=\"col-2 right\"><label class=\"form-label fw-bolder\">Security Type:</label></div>\n                        ");
     __builder3.OpenElement(18, "div");
     __builder3.AddAttribute(19, "class", "col-3");
     __builder3.AddAttribute(20, "id", "SecurityTypePicker");
     // The typeahead is given the full list of security types, the current selection, and flags
     // that hide the clear control and turn on the drop-down.
     __builder3.OpenComponent<BlazoredTypeaheadComponent>(21);
     __builder3.AddComponentParameter(22, "DisableClear", true);
     __builder3.AddComponentParameter(23, "SearchValues", SearchValuesSecurityTypes);
     __builder3.AddComponentParameter(24, "EnableDropDown", true);
     __builder3.AddComponentParameter(25, "SelectedSearchValue", SelectedSecurityType);
     // Picking a value only assigns SelectedSecurityType; because the callback is bound to this
     // component, it re-renders afterwards, which shows the table below once a type is set.
     __builder3.AddComponentParameter(26, "SelectedSearchValueChanged", (Microsoft.AspNetCore.Components.EventCallback<global::BRITEVEX.PublicModels.V1_0.Api.SearchValues>)Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::BRITEVEX.PublicModels.V1_0.Api.SearchValues>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          SelectedSecurityType = __value;
         }, SelectedSecurityType)));
     __builder3.CloseComponent();
     __builder3.CloseElement();
     __builder3.AddMarkupContent(27, "\n                        ");
     __builder3.OpenElement(28, "div");
     __builder3.AddAttribute(29, "class", "col-1 right");
     __builder3.OpenElement(30, "label");
     __builder3.AddAttribute(31, "class", "form-label fw-bolder");
     // The label text is looked up in Loc under the LBL_Note key rather than written inline.
     __builder3.AddContent(32, Loc["LBL_Note"]);
     __builder3.CloseElement();
     __builder3.CloseElement();
     __builder3.AddMarkupContent(33, "\n                        ");
     __builder3.AddMarkupContent(34, "<div class=\"col-6\"><p>If you make any changes, be sure to click SAVE before switching Security Types.</p></div>");
     // Closes the inner row, the parent column and the outer row, in reverse of the order they
     // were opened.
     __builder3.CloseElement();
     __builder3.CloseElement();
     __builder3.CloseElement();
    }
   ));
    __builder2.CloseComponent();
    // Null means no type has been picked yet, so the table and the SAVE and cancel buttons stay
    // hidden.
    if (SelectedSecurityType != null)
    {
     __builder2.OpenElement(35, "table");
     __builder2.AddAttribute(36, "class", "display table");
     __builder2.AddAttribute(37, "style", "width:100%;font-size:12px");
     // Nine header columns; their widths match the style set on the corresponding td cells of each
     // row below.
     __builder2.AddMarkupContent(38, "<thead><tr><th style=\'width: 7% !important;text-align:center\'>Language</th>\n                <th style=\'width: 7% !important;text-align:center\'>Field Type</th>\n                <th style=\'width: 6% !important;text-align:center\'>Order</th>\n                <th style=\'width:15% !important;text-align:center\'>DataPoint</th>\n                <th style=\'width:15% !important;text-align:center\'>Column Label</th>\n                <th style=\'width:25% !important;text-align:center\'>Description</th>\n                <th style=\'width:10% !important;text-align:center\'>Column Width % (Web)</th>\n                <th style=\'width:10% !important;text-align:center\'>Column Width Chars (XLS)</th>\n                <th style=\'width: 5% !important;text-align:center\'>Delete</th></tr></thead>\n        ");
     __builder2.OpenElement(39, "tbody");
     // Each iteration gets its own item variable, so every lambda in the row (value callbacks,
     // ValueExpression, delete) binds to that row's object, not to the last one in the list.
     foreach (var item in ShelfMonitorFieldSettings)
     {
      __builder2.OpenElement(40, "tr");
      __builder2.OpenElement(41, "td");
      __builder2.AddAttribute(42, "style", "width: 7% !important;text-align:center");
      __builder2.AddAttribute(43, "class", "td-form");
      // Every cell gets its own EditForm with this component as model, because InputSelect,
      // InputNumber and InputTextArea need a cascading EditContext; none of these forms submits
      // anything.
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(44);
      __builder2.AddComponentParameter(45, "Model", (object)this);
      __builder2.AddAttribute(46, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputSelect<string>>(47);
       // Value, ValueChanged and ValueExpression form a two-way binding: the select shows
       // item.Language and writes the chosen option straight back onto the row object.
       __builder3.AddAttribute(48, "Value", item.Language);
       __builder3.AddAttribute(49, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.Language = __value;
         }, item.Language)));
       // Input components need ValueExpression to build the field identifier used by the
       // EditContext and throw during initialisation without it.
       __builder3.AddAttribute(50, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => item.Language));
       __builder3.AddAttribute(51, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
       {
        // Languages holds pairs: Item1 becomes the option value that is stored in item.Language,
        // and Item2 is the text the user sees.
        foreach (var culture in Languages)
        {
         __builder4.OpenElement(52, "option");
         __builder4.AddAttribute(53, "value", culture.Item1);
         __builder4.AddContent(54, culture.Item2);
         __builder4.CloseElement();
        }
       }));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(55, "\n                ");
      __builder2.OpenElement(56, "td");
      __builder2.AddAttribute(57, "style", "width: 7% !important;text-align:center");
      __builder2.AddAttribute(58, "class", "td-form");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(59);
      __builder2.AddComponentParameter(60, "Model", (object)this);
      __builder2.AddAttribute(61, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputSelect<ShelfMonitorFieldType>>(62);
       // Binds the row's field type to a select typed on the enum, so InputSelect converts the
       // picked option text back to a ShelfMonitorFieldType.
       __builder3.AddAttribute(63, "Value", item.ShelfMonitorFieldType);
       __builder3.AddAttribute(64, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ShelfMonitorFieldType>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.ShelfMonitorFieldType = __value;
         }, item.ShelfMonitorFieldType)));
       __builder3.AddAttribute(65, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<ShelfMonitorFieldType>>)(() => item.ShelfMonitorFieldType));
       __builder3.AddAttribute(66, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
       {
        // Lists every member of ShelfMonitorFieldType; value and text are both the boxed enum, so
        // each option's value and label are the member name, which is what InputSelect parses back
        // when the user picks it.
        foreach (object fieldType in Enum.GetValues(typeof(ShelfMonitorFieldType)))
        {
         __builder4.OpenElement(67, "option");
         __builder4.AddAttribute(68, "value", fieldType);
         __builder4.AddContent(69, fieldType);
         __builder4.CloseElement();
        }
       }));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(70, "\n                ");
      __builder2.OpenElement(71, "td");
      __builder2.AddAttribute(72, "style", "width: 6% !important;text-align:center");
      __builder2.AddAttribute(73, "class", "td-form");
      __builder2.OpenElement(74, "div");
      __builder2.AddAttribute(75, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(76);
      __builder2.AddComponentParameter(77, "Model", (object)this);
      __builder2.AddComponentParameter(78, "class", "td-form-editform");
      __builder2.AddAttribute(79, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       // InputNumber<int> only raises ValueChanged when the typed text parses as an int, so
       // item.Order keeps its previous value when the box is left empty or holds letters.
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputNumber<int>>(80);
       __builder3.AddAttribute(81, "Value", item.Order);
       __builder3.AddAttribute(82, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.Order = __value;
         }, item.Order)));
       __builder3.AddAttribute(83, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int>>)(() => item.Order));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(84, "\n                ");
      __builder2.OpenElement(85, "td");
      __builder2.AddAttribute(86, "style", "width:15% !important;text-align:center");
      __builder2.AddAttribute(87, "class", "td-form");
      __builder2.OpenElement(88, "div");
      __builder2.AddAttribute(89, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(90);
      __builder2.AddComponentParameter(91, "Model", (object)this);
      __builder2.AddComponentParameter(92, "class", "td-form-editform");
      __builder2.AddAttribute(93, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       // DataPointName, Label and Description use text areas bound as strings; here the string
       // callback type is inferred from the lambda rather than spelled out through the factory.
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputTextArea>(94);
       __builder3.AddAttribute(95, "Value", item.DataPointName);
       __builder3.AddAttribute(96, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.DataPointName = __value;
         }, item.DataPointName));
       __builder3.AddAttribute(97, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => item.DataPointName));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(98, "\n                ");
      __builder2.OpenElement(99, "td");
      __builder2.AddAttribute(100, "style", "width:15% !important;text-align:center");
      __builder2.AddAttribute(101, "class", "td-form");
      __builder2.OpenElement(102, "div");
      __builder2.AddAttribute(103, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(104);
      __builder2.AddComponentParameter(105, "Model", (object)this);
      __builder2.AddComponentParameter(106, "class", "td-form-editform");
      __builder2.AddAttribute(107, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputTextArea>(108);
       __builder3.AddAttribute(109, "Value", item.Label);
       __builder3.AddAttribute(110, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.Label = __value;
         }, item.Label));
       __builder3.AddAttribute(111, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => item.Label));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(112, "\n                ");
      __builder2.OpenElement(113, "td");
      __builder2.AddAttribute(114, "style", "width:25% !important;text-align:center");
      __builder2.AddAttribute(115, "class", "td-form");
      __builder2.OpenElement(116, "div");
      __builder2.AddAttribute(117, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(118);
      __builder2.AddComponentParameter(119, "Model", (object)this);
      __builder2.AddComponentParameter(120, "class", "td-form-editform");
      __builder2.AddAttribute(121, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputTextArea>(122);
       __builder3.AddAttribute(123, "Value", item.Description);
       __builder3.AddAttribute(124, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.Description = __value;
         }, item.Description));
       __builder3.AddAttribute(125, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => item.Description));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(126, "\n                ");
      __builder2.OpenElement(127, "td");
      __builder2.AddAttribute(128, "style", "width:10% !important;text-align:center");
      __builder2.AddAttribute(129, "class", "td-form");
      __builder2.OpenElement(130, "div");
      __builder2.AddAttribute(131, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(132);
      __builder2.AddComponentParameter(133, "Model", (object)this);
      __builder2.AddComponentParameter(134, "class", "td-form-editform");
      __builder2.AddAttribute(135, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputNumber<int>>(136);
       // Percentage width for the web view; this binding adds no range check, so any parsed int,
       // including values over 100 or below 0, is written to the row.
       __builder3.AddAttribute(137, "Value", item.ColumnWidthPercent);
       __builder3.AddAttribute(138, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.ColumnWidthPercent = __value;
         }, item.ColumnWidthPercent)));
       __builder3.AddAttribute(139, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int>>)(() => item.ColumnWidthPercent));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(140, "\n                ");
      __builder2.OpenElement(141, "td");
      __builder2.AddAttribute(142, "style", "width:10% !important;text-align:center");
      __builder2.AddAttribute(143, "class", "td-form");
      __builder2.OpenElement(144, "div");
      __builder2.AddAttribute(145, "class", "td-form-div");
      __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(146);
      __builder2.AddComponentParameter(147, "Model", (object)this);
      __builder2.AddComponentParameter(148, "class", "td-form-editform");
      __builder2.AddAttribute(149, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) =>
      {
       __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputNumber<int>>(150);
       // Character width for the XLS output, bound the same way as the order and percent cells.
       __builder3.AddAttribute(151, "Value", item.ColumnWidthCharacters);
       __builder3.AddAttribute(152, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value =>
         {
          item.ColumnWidthCharacters = __value;
         }, item.ColumnWidthCharacters)));
       __builder3.AddAttribute(153, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int>>)(() => item.ColumnWidthCharacters));
       __builder3.CloseComponent();
      }
   ));
      __builder2.CloseComponent();
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.AddMarkupContent(154, "\n                ");
      __builder2.OpenElement(155, "td");
      __builder2.AddAttribute(156, "style", "width: 5% !important;text-align:center");
      __builder2.OpenElement(157, "a");
      __builder2.AddAttribute(158, "class", "btn btn-danger");
      // The lambda passes this row's own item to DeleteShelfMonitorFieldSetting; since the
      // callback is created on this component, a re-render follows the handler.
      __builder2.AddAttribute(159, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
       () => DeleteShelfMonitorFieldSetting(item)
      ));
      __builder2.AddContent(160, "-");
      __builder2.CloseElement();
      __builder2.CloseElement();
      __builder2.CloseElement();
     }
     // Trailing row: an empty cell spanning the first eight columns places the + button under the
     // ninth, Delete column (8 + 1 = 9 header cells).
     __builder2.OpenElement(161, "tr");
     __builder2.AddMarkupContent(162, "<td colspan=\"8\"></td>\n                ");
     __builder2.OpenElement(163, "td");
     __builder2.AddAttribute(164, "style", "width:5% !important;text-align:center");
     __builder2.OpenElement(165, "a");
     __builder2.AddAttribute(166, "class", "btn btn-success");
     // AddShelfMonitorFieldSetting is passed as a method group, and the component re-renders after
     // it completes so any change to the list shows up.
     __builder2.AddAttribute(167, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
      AddShelfMonitorFieldSetting
     ));
     __builder2.AddContent(168, "+");
     // Closes the anchor, its cell, the trailing row, the tbody and the table, in that order.
     __builder2.CloseElement();
     __builder2.CloseElement();
     __builder2.CloseElement();
     __builder2.CloseElement();
     __builder2.CloseElement();
     __builder2.AddMarkupContent(169, "\n    ");
     __builder2.OpenElement(170, "button");
     // The row objects already hold every edit because the cell bindings wrote into them directly,
     // so this is the point where those in-place changes are handed to
     // SaveShelfMonitorFieldSettings.
     __builder2.AddAttribute(171, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
      SaveShelfMonitorFieldSettings
     ));
     __builder2.AddAttribute(172, "class", "btn btn-primary");
     __builder2.AddContent(173, "SAVE");
     __builder2.CloseElement();
     __builder2.AddMarkupContent(174, "\n    ");
     __builder2.AddMarkupContent(175, "<span>&nbsp;&nbsp;&nbsp;</span>\n    ");
     __builder2.OpenElement(176, "button");
     // The cancel button calls RefreshData; its label comes from Loc under the BTN_Cancel key.
     __builder2.AddAttribute(177, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
      RefreshData
     ));
     __builder2.AddAttribute(178, "class", "btn btn-secondary");
     __builder2.AddContent(179, Loc["BTN_Cancel"]);
     __builder2.CloseElement();
    }
   }
   // Closes the col-md-12 div opened at the start of the child content, whether or not the inner
   // blocks rendered.
   __builder2.CloseElement();
  }
 ));
  // The reference capture comes after all of the boundary's attributes, as the builder requires,
  // and stores the ErrorBoundary instance in _errBoundary so other code in the class can reach it.
  __builder.AddComponentReferenceCapture(180, (__value) => {
   _errBoundary = (Microsoft.AspNetCore.Components.Web.ErrorBoundary)__value;
  }
  );
  __builder.CloseComponent();
 }
}
