// Shelf monitor tables (#dtChangeList, #dtAdditionList, #dtDeletionList): server-side DataTables whose
// pages come from the panel's [JSInvokable] GetDataSubset(start, length, order), a JSON string of rows.

const dateColumns = ["AddDate", "ChangeDate", "DelDate"];
const numberColumns = ["Materiality", "AbsoluteChange", "PercentageChange", "MarketValue"];
const alignments = ["left", "right", "center", "justify"];

function renderCell(fieldName, culture) {
    return function (value, type) {
        if (type !== "display" || value === null || value === undefined || value === "") {
            return value ?? "";
        }
        if (dateColumns.includes(fieldName)) {
            return new Date(value).toLocaleDateString(culture);
        }
        if (numberColumns.includes(fieldName)) {
            const text = Number(value).toLocaleString(culture, { maximumFractionDigits: 2 });
            return fieldName === "PercentageChange" ? text + " %" : text;
        }
        return $("<div>").text(value).html();
    };
}

export function CreateShelfMonitorTable(input) {
    const table = $(input.tableId);
    if ($.fn.dataTable.isDataTable(table)) {
        table.DataTable().destroy();
    }
    table.DataTable({
        serverSide: true,
        processing: true,
        searching: false,
        autoWidth: false,
        order: [[input.columnsFixedCount, input.orderDirection]],
        columns: input.columns.map(c => ({
            data: c.fieldName,
            className: alignments.includes(c.className) ? "dt-" + c.className : "",
            width: c.width,
            render: renderCell(c.fieldName, input.culture)
        })),
        // The reveal values of a row show as its tooltip, one "label: value" per line.
        createdRow: function (row, data) {
            const reveals = (data.Reveals ?? []).map((value, i) => (input.columnNames[i] ?? "") + ": " + (value ?? ""));
            if (reveals.length > 0) {
                row.title = reveals.join("\n");
            }
        },
        ajax: function (data, callback) {
            const order = (data.order ?? []).map(o => ({ column: o.column, dir: o.dir }));
            input.dotNetHelper.invokeMethodAsync("GetDataSubset", data.start, data.length, order)
                .then(json => json ? JSON.parse(json) : [])
                .catch(() => [])
                .then(rows => callback({ draw: data.draw, recordsTotal: input.rowsTotal, recordsFiltered: input.rowsTotal, data: rows }));
        }
    });
}
