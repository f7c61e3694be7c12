// Stand-in for the static-content host's bundles/cp/script.js. jQuery and DataTables are put in front of this file
// when it is served (StaticContent.cs), so window.$, window.jQuery and $.fn.DataTable exist for the pages' modules.
