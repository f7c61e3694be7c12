// Stand-in for the static-content host's base/script.js. The client's shell needs nothing from it; it is served
// so the script the layout links loads.
