using System;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace BRITEVEX.PC.Blazor.Extensions;

public static class JSRuntimeExtensions
{
    /// <summary>
    /// Versatile helper responsible for Javascript module invocation,
    /// where given a path to the module, invoke its relevant method with the provide arguments;
    /// </summary>
    /// <typeparam name="T">Object or collection that will represent the response of the module invocation</typeparam>
    /// <param name="moduleRelPath">String that represents the relative path to the module</param>
    /// <param name="function">String that represents the function to be called from within the module</param>
    /// <param name="args">Object that represents the parameters to be passed into the module invocation</param>
    /// <returns>Task of type T</returns>
    public static async ValueTask<T> ModuleInvokeAsync<T>(this IJSRuntime jSRuntime, string moduleRelPath, string function, params object[] args)
    {
        await using var module = await LoadModule(jSRuntime, moduleRelPath);
        // LoadModule returns null on any import failure, so both invoke helpers log and return
        // default instead of throwing; an error inside the invoked function still propagates.
        if (module != null)
        {
            return await module.InvokeAsync<T>(function, args);
        }
        Console.WriteLine("No module to use");
        return default;
    }

    /// <summary>
    /// Versatile helper responsible for Javascript module invocation,
    /// where given a path to the module, invoke its relevant method with the provide arguments;
    /// </summary>
    /// <param name="moduleRelPath">String that represents the relative path to the module</param>
    /// <param name="function">String that represents the function to be called from within the module</param>
    /// <param name="args">Object that represents the parameters to be passed into the module invocation</param>
    public static async ValueTask ModuleInvokeVoidAsync(this IJSRuntime jSRuntime, string moduleRelPath, string function, params object[] args)
    {
        await using var module = await LoadModule(jSRuntime, moduleRelPath);
        if (module != null)
        {
            await module.InvokeVoidAsync(function, args);
        }
        else
        {
            Console.WriteLine("No module to use");
        }
    }

    private static async Task<IJSObjectReference> LoadModule(IJSRuntime jSRuntime, string moduleRelPath)
    {
        try
        {
            string validateJSvariable = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // hack to load the module again when we refresh js file.
            var modulePath = "./" + moduleRelPath + "?v=" + validateJSvariable;
            // Each call imports the module again; the invoke helpers dispose the returned reference.
            return await jSRuntime.InvokeAsync<IJSObjectReference>("import", modulePath);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Exception loading module " + moduleRelPath + ". Exception: " + ex.Message);
        }
        return null;
    }

    public static async Task LocalStorageRemoveItemAsync(this IJSRuntime jSRuntime, string key)
    {
        await jSRuntime.InvokeVoidAsync("localStorage.removeItem", key).ConfigureAwait(false);
    }

    public static async Task LocalStorageSetItemAsync(this IJSRuntime jSRuntime, string key, string value)
    {
        await jSRuntime.InvokeVoidAsync("localStorage.setItem", key, value).ConfigureAwait(false);
    }

    public static async Task<string> LocalStorageGetItemAsync(this IJSRuntime jSRuntime, string key)
    {
        // Returns null when the key is absent, because localStorage.getItem yields null.
        return await jSRuntime.InvokeAsync<string>("localStorage.getItem", key).ConfigureAwait(false);
    }
}
