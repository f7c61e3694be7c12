// Shelf analyzer page: the server-side DataTables grid of the analyzer rows, the filter panel and the more details modal.
// jQuery ($) and DataTables come from the static-content bundle; bootstrap from its bundle script.

let shelfAnalyzerTable = null;

// Builds the grid on request.shelfAnalyzerSetTable. Each page or sort asks .NET GetDataSubset(start, length, order) for a
// JSON string of rows (PascalCase, "" on error). A live grid on the same table is replaced.
export function CreateShelfAnalyzerTable(request) {
    DestroyShelfAnalyzerTable();

    const dotNet = request.dotNetObjectReference;
    const numberFormat = new Intl.NumberFormat(request.language || undefined, { maximumFractionDigits: 2 });
    const columns = request.labelsWithSubGroups.map(path => {
        const [name, index] = path.split(".");
        return { data: null, defaultContent: "", render: (data, type, row) => renderCell(request, numberFormat, name, Number(index), row, type) };
    });

    const table = $(request.shelfAnalyzerSetTable).DataTable({
        serverSide: true,
        processing: true,
        searching: false,
        order: [[request.countColumns, request.orderDirection]],
        columns: columns,
        ajax: (data, callback) => {
            const order = data.order.map(o => ({ column: o.column, dir: o.dir }));
            dotNet.invokeMethodAsync("GetDataSubset", data.start, data.length, order)
                .then(json => json ? JSON.parse(json) : [], () => [])
                .then(rows => {
                    // A grid replaced or destroyed meanwhile takes no more rows.
                    if (shelfAnalyzerTable === table) {
                        callback({ draw: data.draw, recordsTotal: request.countRows, recordsFiltered: request.countRows, data: rows });
                    }
                });
        }
    });

    $(table.table().body()).on("click.sa", "a.sa-more-details", function (e) {
        e.preventDefault();
        const row = table.row($(this).closest("tr")).data();
        dotNet.invokeMethodAsync("DisplayMoreDetails", row.Reveals ?? [], request.revealLabels ?? []);
    });

    shelfAnalyzerTable = table;
}

// Removes the grid. Blazor may have removed the table element already; then the DataTables wrapper goes with it.
export function DestroyShelfAnalyzerTable() {
    const table = shelfAnalyzerTable;
    shelfAnalyzerTable = null;
    if (table) {
        $(table.table().body()).off("click.sa");
        table.destroy(!table.table().node().isConnected);
    }
}

// Closes the filter panel.
export function CloseFilterPanel() {
    const panel = document.getElementById("searchCriteria");
    if (panel) {
        bootstrap.Collapse.getOrCreateInstance(panel, { toggle: false }).hide();
    }
}

// Shows the more details modal, whose body Blazor has just rendered.
export function ShowMoreDetails() {
    bootstrap.Modal.getOrCreateInstance(document.getElementById("moredetails")).show();
}

function renderCell(request, numberFormat, name, index, row, type) {
    switch (name) {
        case "OnShelf":
            return type === "display"
                ? `<span title="${escapeHtml(row.OnShelf ? request.onShelfLocalized : request.notOnShelfLocalized)}"><i class="${row.OnShelf ? "bi-check-lg" : "bi-dash"}"></i></span>`
                : row.OnShelf;
        case "Identifiers": {
            // The first identifier opens the more details modal.
            const text = escapeHtml(row.Identifiers?.[index] ?? "");
            return type === "display" && index === 0 ? `<a href="#" class="sa-more-details">${text}</a>` : text;
        }
        case "MatchValues":
            return escapeHtml(row.MatchValues?.[index] ?? "");
        case "Percentiles":
            return renderPercentile(request, numberFormat, row, index, type);
        case "PeerRating":
            return row.PeerRating ?? "";
    }
    return "";
}

// Percentiles are 0-100, higher is better. displayType 0 shows the measure value, 100 the percentile, 4/5/10 the
// quartile/quintile/decile (1 = best).
function renderPercentile(request, numberFormat, row, index, type) {
    const percentile = row.Percentiles?.[index];
    if (request.displayType === 0) {
        const value = row.PeerCompareRowMeasures?.[index]?.Value;
        return value == null ? "" : numberFormat.format(value);
    }
    if (percentile == null) {
        return "";
    }
    if (request.displayType === 100) {
        return numberFormat.format(percentile);
    }
    const scale = request.displayType;
    const bucket = Math.min(Math.max(scale - Math.floor(percentile / 100 * scale), 1), scale);
    return type === "display" ? `<span title="${escapeHtml(request.percentileLocalized)}: ${numberFormat.format(percentile)}">${bucket}</span>` : bucket;
}

function escapeHtml(text) {
    return String(text).replace(/[&<>"']/g, c => ({ "&": "&amp;", "<": "&lt;", ">": "&gt;", '"': "&quot;", "'": "&#39;" })[c]);
}
