// Marks the product the current page belongs to, for the shared styles and scripts.
export function SetCurrentAppProduct(productCode) {
    document.querySelectorAll("[data-current-app-product]").forEach(e => e.setAttribute("data-current-app-product", productCode));
}
