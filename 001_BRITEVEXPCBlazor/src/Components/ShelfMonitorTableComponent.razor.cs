/*
 * Shelf monitor table component whose render override is empty and does not call the base, so it
 * outputs no markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using BRITEVEX.PublicModels.V1_0;
using BRITEVEX.PublicModels.V1_0.Api;
namespace BRITEVEX.PC.Blazor.Components;
public class ShelfMonitorTableComponent : ShelfMonitorTableBase
{
 protected override void BuildRenderTree(RenderTreeBuilder __builder)
 {
 }
}
