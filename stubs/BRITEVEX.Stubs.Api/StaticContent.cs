// Stand-in for the static-content host (the client's MCBUrl, served here under /mcb). Bootstrap, Bootstrap Icons,
// jQuery and DataTables come from the npm packages that `npm install` puts in node_modules beside this file; the
// shell's own css/js come from mcb/. bundles/cp/script.js joins jQuery and DataTables (so window.$, window.jQuery
// and $.fn.DataTable exist for the pages' JS modules) with mcb/bundles/cp/script.js; bundles/cp/style.css joins
// the DataTables css with mcb/bundles/cp/style.css. Every answer allows any origin.
#nullable enable
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

namespace BRITEVEX.Stubs.Api
{
    public static class StaticContentStandIn
    {
        private static readonly Dictionary<string, string[]> Bundles = new()
        {
            ["/mcb/bundles/cp/script.js"] = new[]
            {
                "node_modules/jquery/dist/jquery.min.js",
                "node_modules/datatables.net/js/jquery.dataTables.min.js",
                "node_modules/datatables.net-dt/js/dataTables.dataTables.min.js",
                "mcb/bundles/cp/script.js",
            },
            ["/mcb/bundles/cp/style.css"] = new[]
            {
                "node_modules/datatables.net-dt/css/jquery.dataTables.min.css",
                "mcb/bundles/cp/style.css",
            },
        };

        public static void MapStaticContentStandIn(this WebApplication app)
        {
            var root = app.Environment.ContentRootPath;
            if (!Directory.Exists(Path.Combine(root, "node_modules")))
            {
                app.Logger.LogWarning("No node_modules in {Root}: run npm install there to serve /mcb.", root);
                return;
            }

            foreach (var (requestPath, folder) in new[]
            {
                ("/mcb/lib/bootstrap/dist/font", "node_modules/bootstrap-icons/font"),
                ("/mcb/lib/bootstrap/dist", "node_modules/bootstrap/dist"),
                ("/mcb/base", "mcb/base"),
            })
            {
                app.UseStaticFiles(new StaticFileOptions
                {
                    RequestPath = requestPath,
                    FileProvider = new PhysicalFileProvider(Path.Combine(root, folder)),
                    OnPrepareResponse = context => context.Context.Response.Headers.AccessControlAllowOrigin = "*",
                });
            }

            foreach (var (path, files) in Bundles)
            {
                var isScript = path.EndsWith(".js");
                app.MapGet(path, (HttpResponse response) =>
                {
                    response.Headers.AccessControlAllowOrigin = "*";
                    var text = string.Join(isScript ? "\n;\n" : "\n", files.Select(file => File.ReadAllText(Path.Combine(root, file))));
                    return Results.Text(text, isScript ? "text/javascript; charset=utf-8" : "text/css; charset=utf-8");
                });
            }
        }
    }
}
