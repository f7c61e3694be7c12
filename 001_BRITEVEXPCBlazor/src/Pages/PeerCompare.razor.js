// Peer compare table (#dtFundList) on jQuery DataTables. The page renders the table shell: the header row and the
// selected security (row 0) in the thead, the identifier filters and low/median/high in the tfoot. DataTables fills
// the tbody with the peers it gets from the page's GetDataSubset, which filters and sorts them; clicks on a row call
// back ShowPerformanceForRow, or RenderMoreDetails on the compliance identifier column.

const escapeHtml = (text) => $("<div>").text(text ?? "").html();

function link(cssClass, title, content) {
    return `<a href="#" class="${cssClass}" style="color:#0056b3; text-decoration:none" title="${escapeHtml(title)}">${content}</a>`;
}

function shelfIcon(color) {
    return `<svg xmlns='http://www.w3.org/2000/svg' width='16' height='16' stroke='${color}' viewBox='0 0 16 16'><path d='M2.5 0a.5.5 0 0 1 .5.5V2h10V.5a.5.5 0 0 1 1 0v15a.5.5 0 0 1-1 0V15H3v.5a.5.5 0 0 1-1 0V.5a.5.5 0 0 1 .5-.5zM3 14h10v-3H3v3zm0-4h10V7H3v3zm0-4h10V3H3v3z'></path></svg>`;
}

function columnDef(column, index, options, numberFormat) {
    const def = {
        data: column.data,
        name: column.name,
        searchable: column.searchable,
        orderable: column.sortable,
        width: column.width,
        defaultContent: "",
    };
    if (column.name === "PeerCompareOnShelf") {
        def.className = "text-center";
        def.render = (data) => shelfIcon(data ? "green" : "red");
    }
    else if (column.name === "PeerComparePriorityManufacturer") {
        def.className = "text-center";
        def.render = (data) => link("pc-performance", options.showPerformanceTitle, data === options.priorityManufacturer ? "✧" : "");
    }
    else if (column.name === "PeerCompareIdentifiers") {
        def.render = index === options.complianceIndex
            ? (data) => link("pc-details", options.securityDetailsHead, escapeHtml(data))
            : (data) => link("pc-performance", options.showPerformanceTitle, escapeHtml(data));
    }
    else if (column.name === "PeerCompareRating") {
        def.className = "text-center";
        def.render = (data) => data === null || data === undefined ? "N/A" : link("pc-performance", options.showPerformanceTitle, escapeHtml(String(data)));
    }
    else {
        def.className = column.name;
        def.render = (data) => data === null || data === undefined ? "N/A" : numberFormat.format(data);
    }
    return def;
}

export function CreatePeerCompareTable(options) {
    const element = $(options.elementId);
    if ($.fn.dataTable.isDataTable(element)) {
        element.DataTable().destroy();
        element.off(".peercompare");
    }
    const numberFormat = new Intl.NumberFormat(options.currentCulture, { minimumFractionDigits: 3, maximumFractionDigits: 3 });
    const table = element.DataTable({
        serverSide: true,
        paging: false,
        searching: false,
        info: false,
        autoWidth: false,
        // The thead holds the header row and row 0: sort on the header row, not on row 0.
        orderCellsTop: true,
        dom: "t",
        order: options.sort,
        rowId: "Id",
        columns: options.columns.map((column, index) => columnDef(column, index, options, numberFormat)),
        ajax: (data, callback) => {
            const order = data.order.map(o => ({ column: o.column, dir: o.dir }));
            options.instance.invokeMethodAsync("GetDataSubset", data.start, data.length, order).then(json => {
                const rows = json ? JSON.parse(json) : [];
                // dataCount counts row 0, which is shown in the head and never returned.
                callback({ draw: data.draw, recordsTotal: options.dataCount - 1, recordsFiltered: rows.length, data: rows });
            });
        },
    });
    element.on("click.peercompare", "tbody a.pc-performance", function (e) {
        e.preventDefault();
        options.instance.invokeMethodAsync("ShowPerformanceForRow", table.row($(this).closest("tr")).data().Id);
    });
    element.on("click.peercompare", "tbody a.pc-details", function (e) {
        e.preventDefault();
        const row = table.row($(this).closest("tr")).data();
        options.instance.invokeMethodAsync("RenderMoreDetails", row.PeerCompareRowReveals, options.revealFieldInfos).then(ShowMoreDetails);
    });
}

export function RefreshPeerCompareTable() {
    const element = $("#dtFundList");
    if ($.fn.dataTable.isDataTable(element)) {
        element.DataTable().draw();
    }
}

// The page may already have removed the table's markup, so every DataTables table named dtFundList is torn down.
export function DestroyPeerCompareTable() {
    $.fn.dataTable.tables().filter(t => t.id === "dtFundList").forEach(t => $(t).off(".peercompare").DataTable().destroy());
}

export function ShowMoreDetails() {
    bootstrap.Modal.getOrCreateInstance(document.getElementById("moredetails")).show();
}
